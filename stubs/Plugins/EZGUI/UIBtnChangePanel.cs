// Stand-in for EZ GUI's UIBtnChangePanel: a button that switches panels; the client uses it as a plain
// button (delegates and scriptWithMethodToInvoke). Press it with Tap().
public class UIBtnChangePanel : UIControlBase
{
}
