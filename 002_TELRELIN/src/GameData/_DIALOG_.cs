using System.Collections.Generic;

namespace TELRELIN.GameData
{
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    ///  剧情对话
    /// </summary>
    public class _DIALOG_ : _GAMEDATA_<_DIALOG_>
    {
        /// <summary>
        ///  演出 对话模式
        /// </summary>
        public enum Cut : byte
        {
            /// <summary>
            ///  无
            /// </summary>
            NORMAL,
            /// <summary>
            ///  左右切入切出
            /// </summary>
            CUT_IN_OUT,
            /// <summary>
            ///  固定位置 立绘变透明 等待下一句发言用
            /// </summary>
            ORIGIN_SPOT_ALPHA,
            // Names that DialogWnd uses: a slide in/out and a fade in place.
            CutIn = CUT_IN_OUT, CutOut = ORIGIN_SPOT_ALPHA,
        }

        /// <summary>
        ///  演出 效果
        /// </summary>
        public enum Effect : byte
        {
            /// <summary>
            ///  无
            /// </summary>
            NONE,
            /// <summary>
            ///  震动 1次
            /// </summary>
            SHAKE_ONCE,
            /// <summary>
            ///  震动 1次 
            /// </summary>
            HERO_PIC_SHAKE_LR_ONCE,
            /// <summary>
            ///  震动 1次
            /// </summary>
            HERO_PIC_SHAKE_UD_ONCE,
            /// <summary>
            ///  白色全屏 由不透明变为透明
            /// </summary>
            FULL_WHITE_THEN_ALPHA_OUT,
            /// <summary>
            ///  黑色全屏 由不透明变为透明
            /// </summary>
            FULL_BLACK_THEN_ALPHA_OUT,
            /// <summary>
            ///  白色全屏
            /// </summary>
            FULL_WHITE_ALPHA_IN_AND_OUT,
            /// <summary>
            ///  黑色全屏 
            /// </summary>
            FULL_BLACK_ALPHA_IN_AND_OUT,
            // Names that DialogWnd uses.
            Shake = SHAKE_ONCE, LeftShake = HERO_PIC_SHAKE_LR_ONCE, UpShake = HERO_PIC_SHAKE_UD_ONCE,
            EaseFlashWhite = FULL_WHITE_THEN_ALPHA_OUT, EaseFlashBlack = FULL_BLACK_THEN_ALPHA_OUT,
            FlashWhite = FULL_WHITE_ALPHA_IN_AND_OUT, FlashBlack = FULL_BLACK_ALPHA_IN_AND_OUT,
        }

        /// <summary>
        /// 表情
        /// </summary>
        public enum EmoticonsType : byte
        {
            None,       //无
            Angry,      //火冒三丈
            Happy,      //钱钱钱
            ThreeLines, //三条黑线	-_-；)
            Dizziness,  //晕
            Sweat,      //汗
            ForHitting, //打人
            Exclamation,//惊叹号 "!"
            Heartbreak, //心碎
            Shiny,      //闪闪的
            Sleep,      //睡觉
            Insects,    //昆虫
            Crow,       //乌鸦
            Ghost,      //鬼
            Fever,      //发烧
            Cold,       //怕冷
            Cry,        //哭
            Dot,        // "..."
            QuestionMark,//问号 "?"
            Singing,     //唱歌
            Empty = None, QMark = QuestionMark, // names that DialogWnd uses
        }
        public string pTitle = GetString("title");
        public string pBGAtlas = GetString("bg_atlas");
        public string pBGPic = GetString("bg_pic");
        public string stBGM = GetString("bgm");
        public string stSceneEffect = GetString("scene_effect");

        /// <summary>
        /// 角色立绘类型
        /// </summary>
        public enum HeroType : byte
        {
            HERO,
            PLAYER,
            INDEX,
            STATEMENT,
            // Names that DialogWnd and DialogLogUnit use: a hero speaker, the player, a line with no
            // speaker, a narration.
            FriendPlayer = HERO, HEROTYPE_NORMAL = HERO, Player = PLAYER, HEROTYPE_MYSELF = PLAYER,
            NotThing = INDEX, HEROTYPE_NONE = INDEX, Talk = STATEMENT, HEROTYPE_NARRATION = STATEMENT,
        };

        public HeroType cHeroType = (HeroType)GetByte("hero_type");
        public string pName = GetString("name");
        public uint uHGID = GetUInt("hg_id");
        public string pHGPic = GetString("hg_pic");

        /// <summary>
        /// 立绘位置
        /// </summary>
        public enum Pos : byte
        {
            MID,
            LEFT,
            RIGHT,
            MIDDLE = MID, // the name DialogWnd uses
        };
        public Pos cPos = (Pos)GetByte("pos");

        public Cut cCutIn = (Cut)GetByte("cut_in");
        public Effect cEffect = (Effect)GetByte("effect");
        public string pSound = GetString("sound");
        public Cut cCutOut = (Cut)GetByte("cut_out");
        public bool bForceOut = GetByte("force_out") == 1;
        public EmoticonsType cEmoticons = (EmoticonsType)GetByte("emoticons");
        public int[] Emoticons_pos = GetIntArray("emoticons_pos");
        public string pTalk = GetString("talk");
        public string pVPack = GetString("vpack");
        public string pVoice = GetString("voice");

        public static Dictionary<uint, List<_DIALOG_>> DialogList = new Dictionary<uint, List<_DIALOG_>>();
        /// <summary>
        /// Rows are grouped by id and keep sheet order within each group. Repeated ids append
        /// lines, they do not replace them.
        /// </summary>
        public static void Load(System.Collections.Generic.List<System.Collections.Hashtable> Data_list)
        {
            // Clears the old dialogs on reload. Unlike other tables, a null list throws here.
            DialogList.Clear();
            foreach (System.Collections.Hashtable h in Data_list)
            {
                m_Table = h;
                uint id = GetUInt("id", 0);
                if (id == 0)
                {
                    continue;
                }
                if (!DialogList.ContainsKey(id))
                {
                    DialogList.Add(id, new List<_DIALOG_>());
                }
                // The constructor reads its field initialisers from m_Table, which must be set to
                // the current row first.
                DialogList[id].Add(new _DIALOG_());
            }
        }
        /// <summary>
        /// An unknown id gets a fresh empty list rather than null, so callers can iterate without
        /// checking.
        /// </summary>
        public static List<_DIALOG_> GetDialogs(uint DialogId)
        {
            List<_DIALOG_> Dialogs = null;
            if (DialogList.TryGetValue(DialogId, out Dialogs))
            {
                return Dialogs;
            }
            return new List<_DIALOG_>();
        }

    }
}
