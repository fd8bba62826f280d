/*
 * Bundles what a skill presentation passes around while it plays: the presentation itself and the
 * transforms of the caster, the clicked target and the affected targets.
 */
using System.Collections.Generic;
using UnityEngine;

// 技能表现时用来传递参数
public class SkillEffectContext
{
    public SkillEffectContext(SkillPresentation sp)
    {
        this.skillPresentation = sp;
    }
    public SkillPresentation skillPresentation { get; set; }  // 挂载的自己

    public Transform casterTransform { get; set; } // 释放技能者位置
    public Transform indicatedTargetTransform { get; set; } // 点击的那个目标的位置
    public List<Transform> targetsTransforms { get; set; } // 本次技能作用的目标的位置
}
