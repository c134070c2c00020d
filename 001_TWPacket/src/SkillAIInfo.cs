using System;
using System.Collections.Generic;
using UnityEngine;
using GarsaTo;

public class SkillAIInfo
{
}
