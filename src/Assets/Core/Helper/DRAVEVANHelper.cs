namespace Assets.Core.Helper
{
    using System;
    using System.Collections.Generic;
    using System.Security.Cryptography;
    using System.Text;
    using Assets.GameLogic;
    using Assets.GameLogic.Data;
    using UnityEngine;
    using Object = UnityEngine.Object;
    using Random = System.Random;

    /// <summary>
    /// General helpers: text and time conversions, list and scroll-view layout, icon names, colours
    /// and the resource fly effects.
    /// </summary>
    public static class DRAVEVANHelper
    {
        public enum ListDirection
        {
            DOWN,
            LEFT,
            RIGHT,
        }

        static readonly DateTime Epoch = new DateTime(1970, 1, 1);
        static readonly Random _random = new Random();

        public static float fLastGCTime;

        public static bool LowMemDevice { get; set; }

        public static string deviceUniqueIdentifier
        {
            get { return SystemInfo.deviceUniqueIdentifier; }
        }

        #region conversions

        /// <summary>
        /// UTF-8 bytes of the text; null stays null.
        /// </summary>
        public static byte[] ConvertToBytes(string text)
        {
            return text == null ? null : Encoding.UTF8.GetBytes(text);
        }

        /// <summary>
        /// UTF-8 text up to the first zero byte (fixed-size protocol fields are zero padded); "" for
        /// null or empty.
        /// </summary>
        public static string ConvertToString(this byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0)
                return string.Empty;
            int len = Array.IndexOf(bytes, (byte)0);
            return Encoding.UTF8.GetString(bytes, 0, len < 0 ? bytes.Length : len);
        }

        /// <summary>
        /// 0 when the text is not a whole number.
        /// </summary>
        public static int ParseToInt(this string text)
        {
            int value;
            int.TryParse(text, out value);
            return value;
        }

        public static string Md5Sum(string text)
        {
            return Md5Sum(Encoding.UTF8.GetBytes(text));
        }

        /// <summary>
        /// Lower-case hex MD5.
        /// </summary>
        public static string Md5Sum(byte[] bytes)
        {
            using (MD5 md5 = MD5.Create())
            {
                StringBuilder sb = new StringBuilder();
                foreach (byte b in md5.ComputeHash(bytes))
                    sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }

        #endregion

        #region time

        /// <summary>
        /// A server time stamp in the frame of DateTime.Now + RoleSystem.timeSpanServer, the server's
        /// current time.
        /// </summary>
        public static DateTime GetTimeByTimeZone(this uint serverSeconds)
        {
            return Epoch.AddSeconds(serverSeconds);
        }

        /// <summary>
        /// A past duration in its largest unit, e.g. "3" + the hour unit text.
        /// </summary>
        public static string LocalTimeString(ulong seconds)
        {
            if (seconds >= 86400)
                return seconds / 86400 + Localization.Get("corps_battlerecord_timeunitday");
            if (seconds >= 3600)
                return seconds / 3600 + Localization.Get("corps_battlerecord_timeunithour");
            if (seconds >= 60)
                return seconds / 60 + Localization.Get("corps_battlerecord_timeunitminute");
            return seconds + Localization.Get("corps_battlerecord_timeunitsecond");
        }

        /// <summary>
        /// The device's local time of a server time stamp.
        /// </summary>
        public static string GetLocalTimeRelativeServer(uint serverSeconds)
        {
            return (serverSeconds.GetTimeByTimeZone() - GameLayer.RoleSystem.timeSpanServer).ToString("yyyy-MM-dd HH:mm");
        }

        /// <summary>
        /// Hours east of UTC, as sent at login.
        /// </summary>
        public static int GetCurTimeZone()
        {
            return (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalHours;
        }

        /// <summary>
        /// "hh:mm:ss".
        /// </summary>
        public static string Time2String(int seconds)
        {
            return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds % 3600 / 60, seconds % 60);
        }

        /// <summary>
        /// The send time of a tactic (server seconds as text) in local time.
        /// </summary>
        public static string NormalizedTacticSendTime(string serverSeconds)
        {
            uint seconds;
            uint.TryParse(serverSeconds, out seconds);
            return GetLocalTimeRelativeServer(seconds);
        }

        #endregion

        #region system

        public static string MakeRandomURLAvoidCache(string url)
        {
            return url + (url.Contains("?") ? "&" : "?") + "rnd=" + _random.Next();
        }

        /// <summary>
        /// Reported as an error log, which LogRedirector uploads when it sends errors to the net.
        /// </summary>
        public static void PostErrInfo(string url, string info)
        {
            if (string.IsNullOrEmpty(url))
                return;
            Debug.LogError(url + " : " + info);
        }

        /// <summary>
        /// With lowMemOnly, nothing is done on a device with enough memory.
        /// </summary>
        public static void UnloadUnuseAndGC(bool lowMemOnly)
        {
            if (lowMemOnly && !LowMemDevice)
                return;
            fLastGCTime = Time.realtimeSinceStartup;
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }

        /// <summary>
        /// Toggles the role's "Music" setting between on (1.0) and off (0.0).
        /// </summary>
        public static void SwitchGameVolume()
        {
            LocalConfig.SetStringForRole("Music", AudioGame.musicMute ? "1.0" : "0.0");
            AudioManager.Instance.MuteMusic(AudioGame.musicMute);
        }

        public static void SwitchGameEffect()
        {
            LocalConfig.SetStringForRole("Effect", AudioGame.effectMute ? "1.0" : "0.0");
            AudioManager.Instance.MuteEffect(AudioGame.effectMute);
        }

        /// <summary>
        /// Remembers the next free refresh of the random shop, until which the shop building shows no
        /// visit prompt.
        /// </summary>
        public static void SetRandshopState()
        {
            LocalConfig.SetStringForRole("shopfreshtime", GameLayer.RandShopSystem.GetNextTime().ToString());
        }

        #endregion

        #region layout

        /// <summary>
        /// Destroys the children, at the end of the frame unless immediate.
        /// </summary>
        public static void ClearAllChildren(this Transform parent, bool immediate = false)
        {
            for (int i = parent.childCount - 1; i >= 0; --i)
                DestroyObject(parent.GetChild(i).gameObject, immediate);
        }

        /// <summary>
        /// Leaves count children, adding active copies of prefab (often an inactive template, woken
        /// once parented) or destroying the last ones, and places
        /// child i at i * spacing in direction dir.
        /// </summary>
        public static void ResetListCount(this Transform parent, GameObject prefab, float spacing, int count, ListDirection dir = ListDirection.DOWN, bool immediate = false)
        {
            for (int i = parent.childCount - 1; i >= count; --i)
                DestroyObject(parent.GetChild(i).gameObject, immediate);
            for (int i = parent.childCount; i < count; ++i)
                NGUITools.AddChild(parent.gameObject, prefab).SetActive(true);

            Vector3 step = dir == ListDirection.DOWN ? Vector3.down : dir == ListDirection.LEFT ? Vector3.left : Vector3.right;
            for (int i = 0; i < count; ++i)
                parent.GetChild(i).localPosition = step * (spacing * i);
        }

        public static T GetOrCreateChildComponent<T>(this Transform parent, int index, GameObject prefab) where T : Component
        {
            Transform child = index < parent.childCount ? parent.GetChild(index) : NGUITools.AddChild(parent.gameObject, prefab).transform;
            return child.GetComponent<T>();
        }

        /// <summary>
        /// Moves the transform along x so that its widgets are centred on its parent's x = 0.
        /// </summary>
        public static void RecenterWidget(this Transform trans, bool considerInactive = false)
        {
            Vector3 pos = trans.localPosition;
            pos.x = -NGUIMath.CalculateRelativeWidgetBounds(trans, considerInactive).center.x;
            trans.localPosition = pos;
        }

        /// <summary>
        /// Scrolls at once so the target sits in the middle of the view, kept within the content.
        /// </summary>
        public static void FocusOnTargetInScrollView(this UIScrollView scrollView, Transform target)
        {
            scrollView.MoveRelative(-OffsetFromClipCenter(scrollView.panel, target.position, scrollView));
            scrollView.RestrictWithinBounds(true);
        }

        public static void SpringPanelToTarget(UIPanel panel, Transform target, int strength, Action onFinished = null)
        {
            SpringPanelToTarget(panel, target.position, strength, onFinished);
        }

        /// <summary>
        /// Springs the panel so the world position comes to the middle of its view.
        /// </summary>
        public static void SpringPanelToTarget(UIPanel panel, Vector3 worldPos, int strength, Action onFinished = null)
        {
            Vector3 offset = OffsetFromClipCenter(panel, worldPos, panel.GetComponent<UIScrollView>());
            SpringPanel spring = SpringPanel.Begin(panel.gameObject, panel.transform.localPosition - offset, strength);
            spring.onFinished = onFinished == null ? null : new SpringPanel.OnFinished(onFinished);
        }

        static Vector3 OffsetFromClipCenter(UIPanel panel, Vector3 worldPos, UIScrollView scrollView)
        {
            Vector4 clip = panel.finalClipRegion;
            Vector3 offset = panel.transform.InverseTransformPoint(worldPos) - new Vector3(clip.x, clip.y, 0f);
            if (scrollView != null)
            {
                if (!scrollView.canMoveHorizontally)
                    offset.x = 0f;
                if (!scrollView.canMoveVertically)
                    offset.y = 0f;
            }
            offset.z = 0f;
            return offset;
        }

        /// <summary>
        /// Springs a vertical list so its last row is at the bottom of the view, or back to the top
        /// while the list is shorter than the view.
        /// </summary>
        public static void ResetScrollTablePosition(UIScrollView scrollView, float strength)
        {
            Bounds bounds = scrollView.bounds;
            Vector4 clip = scrollView.panel.finalClipRegion;
            if (bounds.size.y <= clip.w)
            {
                scrollView.ResetPosition();
                return;
            }
            float rise = clip.y - clip.w * 0.5f - bounds.min.y;
            SpringPanel.Begin(scrollView.gameObject, scrollView.transform.localPosition + Vector3.up * rise, strength);
        }

        public static Vector2 GetFullScreenSize()
        {
            return GetFullScreenSize(null);
        }

        /// <summary>
        /// The screen in UI units: the root's active height and the screen's aspect.
        /// </summary>
        public static Vector2 GetFullScreenSize(this UIRoot root, bool roundToInt = false)
        {
            if (root == null)
                root = UIManager.uiRoot;
            float height = root != null ? root.activeHeight : Screen.height;
            Vector2 size = new Vector2(height * Screen.width / Screen.height, height);
            if (roundToInt)
                size = new Vector2(Mathf.Round(size.x), Mathf.Round(size.y));
            return size;
        }

        /// <summary>
        /// Sizes the widget to the screen: stretched (Fill), or keeping its aspect inside (AspectFit)
        /// or around (AspectFill) the screen.
        /// </summary>
        public static void SetWidgetFullScreen(UIWidget widget, bool center, UIFullScreenWidget.FullScreenWidgetScalingMode mode = UIFullScreenWidget.FullScreenWidgetScalingMode.Fill)
        {
            Vector2 size = GetFullScreenSize(NGUITools.FindInParents<UIRoot>(widget.gameObject));
            if (mode != UIFullScreenWidget.FullScreenWidgetScalingMode.Fill && widget.width > 0 && widget.height > 0)
            {
                float scaleX = size.x / widget.width;
                float scaleY = size.y / widget.height;
                float scale = mode == UIFullScreenWidget.FullScreenWidgetScalingMode.AspectFit ? Mathf.Min(scaleX, scaleY) : Mathf.Max(scaleX, scaleY);
                size = new Vector2(widget.width * scale, widget.height * scale);
            }
            widget.width = Mathf.CeilToInt(size.x);
            widget.height = Mathf.CeilToInt(size.y);
            if (center)
                widget.transform.localPosition = Vector3.zero;
        }

        /// <summary>
        /// The world position of obj as seen through the camera of ui's layer.
        /// </summary>
        public static Vector3 TransformWorldToUI(GameObject obj, GameObject ui)
        {
            Camera objCamera = NGUITools.FindCameraForLayer(obj.layer);
            Camera uiCamera = NGUITools.FindCameraForLayer(ui.layer);
            if (objCamera == null || uiCamera == null || objCamera == uiCamera)
                return obj.transform.position;
            Vector3 pos = uiCamera.ViewportToWorldPoint(objCamera.WorldToViewportPoint(obj.transform.position));
            pos.z = ui.transform.position.z;
            return pos;
        }

        /// <summary>
        /// Places trans at the end of the label's printed text, moved by offset in the label's space.
        /// </summary>
        public static void LocateTransPositionWithLabel(UILabel label, Transform trans, Vector3 offset)
        {
            Vector2 pivot = label.pivotOffset;
            Vector3 end = new Vector3((0f - pivot.x) * label.width + label.printedSize.x, (0.5f - pivot.y) * label.height, 0f);
            trans.position = label.transform.TransformPoint(end + offset);
        }

        public static void SetLayer(GameObject go, int layer)
        {
            go.layer = layer;
        }

        public static void SetLayerRecursively(GameObject go, int layer)
        {
            foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
                t.gameObject.layer = layer;
        }

        public static void SetChildrenActive(Transform parent, bool active)
        {
            foreach (Transform child in parent)
                child.gameObject.SetActive(active);
        }

        /// <summary>
        /// Every object below go, at any depth.
        /// </summary>
        public static void SetAllChildrenActive(GameObject go, bool active)
        {
            foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
            {
                if (t != go.transform)
                    t.gameObject.SetActive(active);
            }
        }

        /// <summary>
        /// Fits the button's collider to its widgets again after it was moved or resized.
        /// </summary>
        public static void ResetUIButton(Transform button, bool considerInactive)
        {
            BoxCollider box = button.GetComponent<BoxCollider>();
            if (box != null)
                NGUITools.UpdateWidgetCollider(box, considerInactive);
        }

        public static Transform GetChildRecursively(GameObject go, string name)
        {
            foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
            {
                if (t.name == name)
                    return t;
            }
            return null;
        }

        /// <summary>
        /// Inactive children included.
        /// </summary>
        public static T GetComponentInChildren<T>(GameObject go) where T : Component
        {
            T[] found = go.GetComponentsInChildren<T>(true);
            return found.Length > 0 ? found[0] : null;
        }

        public static void SetTransformLossyScale(Transform trans, Vector3 scale)
        {
            Vector3 parentScale = trans.parent != null ? trans.parent.lossyScale : Vector3.one;
            trans.localScale = new Vector3(scale.x / parentScale.x, scale.y / parentScale.y, scale.z / parentScale.z);
        }

        static void DestroyObject(GameObject go, bool immediate)
        {
            if (immediate)
                Object.DestroyImmediate(go);
            else
                Object.Destroy(go);
        }

        #endregion

        #region colours and icons

        /// <summary>
        /// "rrggbb", for an NGUI colour tag.
        /// </summary>
        public static string ColorConvertCSS(Color color)
        {
            Color32 c = color;
            return string.Format("{0:x2}{1:x2}{2:x2}", c.r, c.g, c.b);
        }

        /// <summary>
        /// Channels given as 0 to 255.
        /// </summary>
        public static Color ConvertRGBToColor(Vector3 rgb)
        {
            return new Color(rgb.x / 255f, rgb.y / 255f, rgb.z / 255f);
        }

        public static Color GetMercenaryQualityColor(int quality)
        {
            return GameDefines.GetBuiltinColor(quality);
        }

        /// <summary>
        /// The head sprite of a role icon id.
        /// </summary>
        public static string GetRoleIconName(int baseId)
        {
            return "role_head_" + baseId;
        }

        public static string GetJobIconName(int job)
        {
            return "job_" + job;
        }

        public static string GetJobName(int job)
        {
            return Localization.Get("common_" + GetJobIconName(job));
        }

        public static string GetRaceIconName(int race)
        {
            return "race_" + race;
        }

        public static string GetHonorIconName(int honor)
        {
            return "honor_" + honor;
        }

        /// <summary>
        /// The sprite the honor badge shows; it differs from the current one when the rank changes.
        /// </summary>
        public static string GetHonorRankIconName(int honor)
        {
            return GetHonorIconName(honor);
        }

        /// <summary>
        /// The item quality frame.
        /// </summary>
        public static string GetQualityIconName(int quality)
        {
            return "quality_" + quality;
        }

        public static string GetMercenaryQualityIconName(int quality)
        {
            return "mer_quality_" + quality;
        }

        #endregion

        #region game data

        /// <summary>
        /// One line per attribute the rune raises; "" when it raises none.
        /// </summary>
        public static string GetRuneMsgTip(ItemRuneData rune)
        {
            StringBuilder sb = new StringBuilder();
            AppendAttr(sb, AttrType.HP, rune.hp);
            AppendAttr(sb, AttrType.AtkSpd, rune.atkspd);
            AppendAttr(sb, AttrType.PhyAtk, rune.pattack);
            AppendAttr(sb, AttrType.MagicAtk, rune.mattack);
            AppendAttr(sb, AttrType.PhyDef, rune.pdefence);
            AppendAttr(sb, AttrType.MagicDef, rune.mdefence);
            AppendAttr(sb, AttrType.Cure, rune.cure);
            AppendAttr(sb, AttrType.Dodge, rune.dodge);
            AppendAttr(sb, AttrType.CriHit, rune.critical);
            AppendAttr(sb, AttrType.CriDmg, rune.cridmg);
            return sb.ToString();
        }

        static void AppendAttr(StringBuilder sb, AttrType attr, int value)
        {
            if (value == 0)
                return;
            if (sb.Length > 0)
                sb.Append('\n');
            sb.Append(BattleAtt.GetAttrDesc(attr)).Append(" +").Append(value);
        }

        /// <summary>
        /// Colours an item's count label by the item's quality.
        /// </summary>
        public static void ResetItemLabelStyle(ItemData item, UILabel label)
        {
            label.color = GameDefines.GetBuiltinColor(item.quality);
        }

        /// <summary>
        /// The first boss of a level's monsters, else the highest-level one; missing entries are
        /// skipped.
        /// </summary>
        public static MonsterData GetMapLevelMonsterBoss(this List<MonsterData> monsters)
        {
            MonsterData result = null;
            foreach (MonsterData monster in monsters)
            {
                if (monster == null)
                    continue;
                if (monster.isBoss != 0)
                    return monster;
                if (result == null || monster.level > result.level)
                    result = monster;
            }
            return result;
        }

        public static void AddBubble(HUDText hudText, string text, Color color, int fontSize)
        {
            hudText.fontSize = fontSize;
            hudText.Add(text, color, 1f);
        }

        public static void AddFly(GameObject from, ItemData item, int count, Action done = null)
        {
            ResFlyManager.AddFly(from, item, count, done);
        }

        public static void AddFly(GameObject from, GameObject to, string spriteName, int count, Action done)
        {
            ResFlyManager.AddFly(from, to, spriteName, count, done);
        }

        /// <summary>
        /// Flies each reward from the object; with delayNotify the role info refresh waits for the
        /// resource icons to land.
        /// </summary>
        public static void RewardFly(GameObject from, CProto.RewardItem[] rewards, bool delayNotify)
        {
            foreach (CProto.RewardItem reward in rewards)
            {
                ItemData item = GameLayer.ItemSystem.GetItemData(reward.m_nItemId);
                if (item == null)
                    continue;
                if (delayNotify && (item.type == (int)ItemType.COIN || item.type == (int)ItemType.AP
                    || item.type == (int)ItemType.DIAMOND || item.type == (int)ItemType.RES))
                    GameLayer.RoleSystem.notifyDelay = true;
                AddFly(from, item, reward.m_nNum);
            }
        }

        #endregion
    }
}
