using System;
using UnityEngine;

public class BattleEffectHandler : MonoBehaviour
{
}
