// Stand-in for EZ GUI's input delegate: called with every pointer event a control receives.
public delegate void EZInputDelegate(ref POINTER_INFO ptr);
