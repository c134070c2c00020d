// Stand-in for EZ GUI's ControlCopyFlags: which settings Copy takes over from another control.
// 0xFFFF means all of them; kWWW is the web-link URL of UIBtnWWW.
[System.Flags]
public enum ControlCopyFlags
{
	kWWW = 0x8000
}
