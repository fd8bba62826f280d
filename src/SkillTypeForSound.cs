/// <summary>
/// Implicit values 0 to 5 are in the same order as the sound files listed below.
/// </summary>
public enum SkillTypeForSound {
    DMG_PHYSICAL = 0, // 物理伤害(拍击)
    DMG_FIRE,		  // 火焰伤害(爆炸)
    DMG_FROST,		  // 冰霜伤害(强风)
    DMG_SHADOW,		  // 暗影伤害(暗黑)
	HEALING_NATURE,	  // 自然治愈(风吹)
	HEALING_HOLYLIGHT,// 圣光治愈(铃声)
}
// ///技能战斗音效(表里的skillEffect字段)
//physdamage.mp3 物理伤害，拍击音效
//firedamage.mp3 火焰伤害，爆炸音效
//frostdamage.mp3 冰霜伤害，强风音效
//shadowdamage.mp3 暗影伤害，暗黑音效
//nature.mp3 自然治愈，风吹音效
//holylight.mp3 圣光治愈，铃声音效
