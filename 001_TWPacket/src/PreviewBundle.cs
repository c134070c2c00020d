using System;
using UnityEngine;

public class PreviewBundle : BattleBundle
{
}
