/*
 * Stage list row with no behaviour beyond UIListItemContainer's own.
 */
using UnityEngine;

public class NormalStageListItemContainer : UIListItemContainer
{
}
