// Stand-in for EZ GUI's value-changed delegate: called when a control is activated or its value changes.
public delegate void EZValueChangedDelegate(IUIObject obj);
