/*
 * Static game-wide definitions: direction and render-queue enums, version and channel values,
 * service endpoint strings, career name keys and two fixed color palettes. The color getters index
 * private arrays and fall back to the first entry for any out-of-range index, so a bad number
 * gives a default color instead of an exception. GetBuiltinTextColorByLevel first turns a level
 * into a quality tier, then uses that tier as an index into the text palette.
 */
using UnityEngine;

// 游戏定义
namespace Assets.GameLogic
{
    public static class GameDefines
    {
        // 游戏物件跳转到的方向枚举
        public enum Dir
        {
            /// <summary>
            /// The values are symmetric around Center, so each direction is the negation of its
            /// opposite (Down = -Up, Left = -Right) and negating a value reverses it.
            /// </summary>
            Down = -2,
            Left = -1,
            Center = 0,
            Right = 1,
            Up = 2,
        }

        /// <summary>
        /// Background, Geometry, AlphaTest, Transparent and Overlay use Unity's standard queue
        /// numbers. The custom entries 3100 to 3106 sit just above Transparent, so they draw after
        /// ordinary transparent objects and in the listed order, since higher queues render later.
        /// </summary>
        public enum RenderQueue
        {
            Background = 1000,
            Geometry = 2000,
            Rim = 2100,
            AlphaTest = 2450,
            Transparent = 3000,
            MapPath = 3100,
            MapPathHiLi = 3101,
            MapNode = 3102,
            Particle = 3103,
            BattleField = 3104,
            FightFocus = 3105,
            DirIndicator = 3106,
            Overlay = 4000,
        }

        // 游戏服务端统一版本号 -- 凡是与客户端通信，与服务端对比版本号必须这个值
        public static uint GameVersion = 1;
        public static uint GameChannel = 1;
        public static string strChannelName = "common";
        public static string GameVersionStr = "1";

        // 男女性别枚举
        public enum Gender
        {
            female, // 女
            male, // 男
        }

        // 角色默认的预制体
        public static string GenericCharPrefab = "Prefabs/Players/generic_char";

        public static string DRAVEVANAcountURL = "http://www.gamehost.example/api/rest.php";
        public static string DRAVEVANNewVersionNotifyURL = "http://www.gamehost.example/test.php";
        public static string DRAVEVANCollectDevURL = "http://203.0.113.10/usrinfo.php";

        /// <summary>
        /// Eight keys indexed from 0, so an index outside 0 to 7 throws.
        /// </summary>
        public static string[] OcupationName = new string[8]
        {
            "ocupation_warrior", 
            "ocupation_gunman", 
            "ocupation_magician", 
            "ocupation_guard", 
            "ocupation_flamen", 
            "ocupation_wizard", 
            "ocupation_assassin", 
            "ocupation_valiant"
        };

        /// <summary>
        /// Appends the number as is, with no range check; for example career 3 gives
        /// "UIElement_Career_3".
        /// </summary>
        public static string GetCareerSpriteName(int career)
        {
            return "UIElement_Career_"+career;
        }

        /// <summary>
        /// Seven tier colors, one for each QualityColor value 0 to 6, so QualityColor.Max (7)
        /// equals the array length. Channels are written as 0 to 255 and divided by 255f to reach
        /// Unity's 0 to 1 range.
        /// </summary>
        private static Color[] _builtinColorDefine = new Color[7]
        {
            new Color(72/255f,    72/255f,    72/255f),
            new Color(121/255f,    215/255f,    59/255f),
            new Color(52/255f,    200/255f,    246/255f),
            new Color(215/255f,    59/255f,    206/255f),
            new Color(254/255f,    239/255f,    78/255f),
            new Color(255/255f,    140/255f,    47/255f),
            new Color(251/255f,    40/255f,    40/255f),
        };
        /// <summary>
        /// Ten text colors. The TextColor enum starts at 7, so Title, Desc and Button resolve to
        /// indices 7, 8 and 9, the last three entries.
        /// </summary>
        private static Color[] _builtinTextColorDefine = new Color[10]{
            new Color(1f,1f,1f),//白色
            new Color(0, 1.0f, 0),//绿色
            new Color(0.0941f,0.6667f,0.8588f),//蓝色
            new Color(1f,0f,1f),//紫色
            new Color(1f,0.82f,0f),//标题
            new Color(0.9686f, 0.3137f,0.0157f),//文字
            new Color(1f,0f,0f),//红色
            new Color(0.796f, 0.749f,0.467f),//按钮
            new Color(0.8157f,0.5922f,0.1373f),//tips
            new Color(0.9804f, 0.9254f,0.8902f)//中心
        };

        public enum QualityColor
        {
            White = 0,
            Green = 1,
            Blue = 2,
            Purple = 3,
            Gold = 4,
            Orange = 5,
            Red = 6,
            Max = 7,
        }

        public enum TextColor
        {
            Title = 7,
            Desc,
            Button,
        }

        /// <summary>
        /// Returns localized text rather than a color; for example quality 2 looks up the key
        /// "qualitytext_2". Neither palette array is used.
        /// </summary>
        public static string GetBuiltinColorString(int quality)
        {
            return Localization.Get("qualitytext_" + quality);
        }

        /// <summary>
        /// Negative or too-large values fall back to entry 0; for example 9 returns the same color
        /// as 0.
        /// </summary>
        public static Color GetBuiltinColor(int color)
        {
            if (color >= 0 && color < _builtinColorDefine.Length)
            {
                return _builtinColorDefine[color];
            }
            else
            {
                return _builtinColorDefine[0];
            }
        }

        public static Color GetBuiltinTextColor(int color)
        {
            if (color >= 0 && color < _builtinTextColorDefine.Length)
            {
                return _builtinTextColorDefine[color];
            }
            else
            {
                return _builtinTextColorDefine[0];
            }
        }

        /// <summary>
        /// Tiers: 0 to 10 White, 11 to 20 Green, 21 to 35 Blue, 36 to 55 Purple, above 55 Gold. For
        /// example, level 36 gives Purple (3), and entry 3 is then read from the text palette, not
        /// from the quality palette.
        /// </summary>
        public static Color GetBuiltinTextColorByLevel(uint level)
        {
            int color = 0;

            if (level <= 10)
            {
                color = (int)QualityColor.White;
            }
            else if (level > 10 && level <= 20)
            {
                color = (int)QualityColor.Green;
            }
            else if (level > 20 && level <= 35)
            {
                color = (int)QualityColor.Blue;
            }
            else if (level > 35 && level <= 55)
            {
                color = (int)QualityColor.Purple;
            }
            else
            {
                color = (int)QualityColor.Gold;
            }

            return GetBuiltinTextColor(color);
        }
    }
}
