/// <summary>
/// Values 0 to 4 match the indices in the sound list below.
/// </summary>
public enum WeaponTypeForSound {
    SHARP=0, //尖锐武器
    AXSWORD, //斧剑类武器
    BLUNT, //钝器类武器
    GUN, //枪类
    BOW, //弓箭
};
// //#技能武器音效(技能targetmetal字段)
//dagger.mp3 尖锐武器  0
//axsword.mp3 斧剑类武器 1
//bappaxe.mp3 钝器类武器 2
//gun.mp3 枪类 3
//bow.mp3 弓箭。 4
