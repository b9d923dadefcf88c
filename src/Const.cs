/*
 * Holds the game's shared constants in one class with no logic: text keys such as SOUND_CONFIG,
 * item tag strings, scene names, image folder prefixes, pop-image names, how-to text in five
 * languages and two hints per stage. The item number ties several tables together. ItemDicToNumber
 * and ItemDicToName convert between a pop-image name and a number from 1 to 40, and ItemName and
 * ItemDetail are 40-entry lists in that same order, so item n reads entry n - 1. The const values
 * are copied into calling code when it is compiled, while the static dictionaries, lists and
 * strings are built when the class is first used.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

///
///定数定義
///
public class Const
{
    public const string ICON_CLASS = "iconlinks";
    public const string ICON_NAME= "iconname";
    public const string ICON_URL = "url";
    /// <summary>
    /// END_REVIEWED and SHOWED_AD hold the same text as their names. Renaming a constant keeps its
    /// value, but editing the string changes the key every user of the constant reads or writes.
    /// </summary>
    public const string END_REVIEWED = "END_REVIEWED";
    public const string SHOWED_AD = "SHOWED_AD";

    //タップ判定サイズ32dp
    public const float TipSize = 32.0f * 2.0f;

    /// <summary>
    /// Its value is the same text as its name. It is a separate string from every TAG_ value, so it
    /// never equals an "item/" tag.
    /// </summary>
    public const string ITEM_NONE = "ITEM_NONE";

    /// <summary>
    /// Every TAG_ value is "item/" plus a lower-case word, and each is distinct. Code that compares
    /// tags must use the full string, since "item/key" and "item/key2" would not match.
    /// </summary>
    public const string TAG_KEY = "item/key";
    public const string TAG_UMBRELLA = "item/umbrella";
    public const string TAG_CLUB = "item/club";
    public const string TAG_REMOCON = "item/remocon";
    public const string TAG_REMOCON2 = "item/remocon2";
    public const string TAG_HERA = "item/hera";
    public const string TAG_DRINK = "item/drink";
    public const string TAG_PAPER1 = "item/paper1";
    public const string TAG_PAPER2 = "item/paper2";
    /// <summary>
    /// TAG_COIN, TAG_COIN50 and the three TAG_COIN10_ tags are five separate strings. Only one
    /// POP_ITEM_COIN10 image name exists for the three ten-coin tags.
    /// </summary>
    public const string TAG_COIN = "item/coin";
    public const string TAG_NEKOCAN = "item/nekocan";
    public const string TAG_NEKOJARASI = "item/nekojarasi";
    public const string TAG_ONION = "item/onion";
    public const string TAG_NATA = "item/nata";
    public const string TAG_KAGUYA = "item/kaguya";
    public const string TAG_TEA = "item/tea";
    public const string TAG_DANGO = "item/dango";
    public const string TAG_WATER = "item/water";
    public const string TAG_BIER = "item/bier";
    public const string TAG_BOOK = "item/book";
    public const string TAG_MOHIKAN = "item/mohikan";
    public const string TAG_CLOTH = "item/cloth";
    public const string TAG_DEVIL = "item/devil";
    public const string TAG_STEP = "item/step";
    public const string TAG_NET = "item/net";
    public const string TAG_FISHINGNET = "item/fishingnet";
    public const string TAG_SPIDER = "item/spider";
    public const string TAG_ORANGE = "item/orange";
    public const string TAG_SPOON = "item/spoon";
    public const string TAG_HERO_GLASS = "item/heroglass";
    public const string TAG_HERO = "item/hero";
    public const string TAG_BOSS18 = "item/boss18";
    public const string TAG_BLUE_LENS = "item/bluelens";
    public const string TAG_RED_LENS = "item/redlens";
    public const string TAG_FRAME = "item/frame";
    public const string TAG_3D_GLASS = "item/3dglass";
    public const string TAG_PUMP = "item/pump";
    public const string TAG_KAME = "item/kame";
    public const string TAG_FISHBONE = "item/fishbone";
    public const string TAG_FISHFOOD = "item/fishfood";
    public const string TAG_ROD = "item/rod";
    public const string TAG_FISH = "item/fish";
    /// <summary>
    /// The four record tags have four pop names, but only POP_ITEM_RECORD1 has an item number (28),
    /// so the other three are absent from both dictionaries.
    /// </summary>
    public const string TAG_RECORD1 = "item/record1";
    public const string TAG_RECORD2 = "item/record2";
    public const string TAG_RECORD3 = "item/record3";
    public const string TAG_RECORD4 = "item/record4";
    public const string TAG_COIN50 = "item/coin50";
    public const string TAG_COIN10_1 = "item/coin10_1";
    public const string TAG_COIN10_2 = "item/coin10_2";
    public const string TAG_COIN10_3 = "item/coin10_3";
    public const string TAG_JUICE1 = "item/juice1";
    public const string TAG_JUICE2 = "item/juice2";
    public const string TAG_SCISSOR = "item/scissor";
    public const string TAG_ROPE = "item/rope";
    public const string TAG_SNOWMAN = "item/snowman";
    public const string TAG_BUCKET1 = "item/bucket1";
    public const string TAG_BUCKET2 = "item/bucket2";
    public const string TAG_HAMMER = "item/hammer";
    public const string TAG_TOBACCO = "item/tobacco";
    /// <summary>
    /// Three zabuton tags share the single POP_ITEM_ZABUTON image name, which is item number 36.
    /// </summary>
    public const string TAG_ZABUTON1 = "item/zabuton1";
    public const string TAG_ZABUTON2 = "item/zabuton2";
    public const string TAG_ZABUTON3 = "item/zabuton3";
    public const string TAG_FLOWER = "item/flower";
    public const string TAG_VASE = "item/vase";
    public const string TAG_SPACESUIT = "item/spacesuit";
    /// <summary>
    /// Five rocket tags and five rocket pop names exist, but only POP_ITEM_ROCKET1 is numbered
    /// (39).
    /// </summary>
    public const string TAG_ROCKET1 = "item/rocket1";
    public const string TAG_ROCKET2 = "item/rocket2";
    public const string TAG_ROCKET3 = "item/rocket3";
    public const string TAG_ROCKET4 = "item/rocket4";
    public const string TAG_ROCKET5 = "item/rocket5";
    public const string TAG_DRIVER = "item/driver";
    /// <summary>
    /// TAG_BOSS, TAG_GLASS and TAG_CAMERA have no POP_ITEM_ constant of their own in this class.
    /// TAG_GLASS is a different string from TAG_HERO_GLASS and TAG_3D_GLASS.
    /// </summary>
    public const string TAG_BOSS = "item/boss";
    public const string TAG_ZURA = "item/zura";
    public const string TAG_BANANA = "item/banana";
    public const string TAG_GLASS = "item/glass";
    public const string TAG_CAMERA = "item/camera";

    /// <summary>
    /// A plain integer. Nothing in this class derives it from the dictionaries or lists, so editing
    /// those leaves it unchanged.
    /// </summary>
    public const int ITEM_MAX = 32;

    //ステージ詳細
    public const string ST10_LOOP_COUNT = "ST10_LOOP_COUNT";
    /// <summary>
    /// Stage 10 has three scene names: "-1" for the loop, "-2" for the end and "-3" for the NG
    /// result. ST10_LOOP_COUNT above is a separate key, not a scene name.
    /// </summary>
    public const string ST10_SCENE_LOOP = "stage10-1";
    public const string ST10_SCENE_END = "stage10-2";
    public const string ST10_SCENE_NG = "stage10-3";
    /// <summary>
    /// Stage 20 has four loop scenes ("-1" to "-4"), then "-5" for NG and "-6" for OK. Inserting a
    /// loop scene shifts the suffixes of NG and OK.
    /// </summary>
    public const string ST20_SCENE_LOOP1 = "stage20-1";
    public const string ST20_SCENE_LOOP2 = "stage20-2";
    public const string ST20_SCENE_LOOP3 = "stage20-3";
    public const string ST20_SCENE_LOOP4 = "stage20-4";
    public const string ST20_SCENE_NG = "stage20-5";
    public const string ST20_SCENE_OK = "stage20-6";
    /// <summary>
    /// Unlike the scene names above, this value is upper case and spelled the same as its constant.
    /// </summary>
    public const string ST20_HAS_CAMERA = "ST20_HAS_CAMERA";

    /// <summary>
    /// HintDic holds "31_1" and "31_2", so a hint lookup built from this stage number finds an
    /// entry.
    /// </summary>
    public const int STAGE_SP = 31;
    //SPシーン
    public const string SP_SCENE = "sp";
    /// <summary>
    /// The special-stage scene names are short lower-case strings: "sp", "sp2" and "spa" to "spd".
    /// </summary>
    public const string SP_SCENE_2 = "sp2";
    public const string SP_SCENE_A = "spa";
    public const string SP_SCENE_B = "spb";
    public const string SP_SCENE_C = "spc";
    public const string SP_SCENE_D = "spd";

    public const string SOUND_CONFIG = "SOUND_CONFIG";

    public const string SHOW_HOWTO = "SHOW_HOWTO";

    /// <summary>
    /// Scene names are lower-case words, distinct from the "stageN-M" names above.
    /// </summary>
    public const string SCENE_TITLE = "title";
    public const string SCENE_SELECT = "select";
    public const string SCENE_STAGE = "stage";
    public const string SCENE_ITEMS = "items";
    public const string SCENE_ENDING = "ending";

    /// <summary>
    /// Both folder prefixes end in a slash, so appending a file name directly gives a path. For
    /// example, "ClearScene/" + "a" gives "ClearScene/a".
    /// </summary>
    public const string ENDING_IMAGE_PATH = "ClearScene/";
    public const string POP_ITEM_IMAGE_PATH = "Item/";

    /// <summary>
    /// The path is relative and has the same trailing-slash form as the prefixes above.
    /// </summary>
    public const string SHARE_IMAGE_PATH = "newimages/share/";

    /// <summary>
    /// Pop names follow "&lt;letter&gt;&lt;digits&gt;_&lt;word&gt;_pop". The digits belong to the
    /// image name and are not the item number: the umbrella image "m13_umbrella_pop" is item 1 in
    /// ItemDicToNumber.
    /// </summary>
    public const string POP_ITEM_KEY = "m05_key_pop";
    public const string POP_ITEM_UMBRELLA = "m13_umbrella_pop";
    public const string POP_ITEM_CLUB = "m14_club_pop";
    public const string POP_ITEM_REMOCON = "m20_remocon_pop";
    public const string POP_ITEM_REMOCON2 = "m96_remocon2_pop";
    public const string POP_ITEM_HERA = "m19_hera_pop";
    public const string POP_ITEM_DRINK = "m15_drink_pop";
    /// <summary>
    /// The suffix of a constant and its image name can differ; PAPER1 holds "paper2" and PAPER2
    /// holds "paper3". Refer to images through the constants rather than rebuilding names from the
    /// suffix.
    /// </summary>
    public const string POP_ITEM_PAPER1 = "m10_paper2_pop";
    public const string POP_ITEM_PAPER2 = "m10_paper3_pop";
    /// <summary>
    /// The key, remote, paper and coin pop names have no item number. Reading them from
    /// ItemDicToNumber with the indexer throws.
    /// </summary>
    public const string POP_ITEM_COIN = "m36_100yen_pop";
    public const string POP_ITEM_ONION = "m45_onion_pop";
    public const string POP_ITEM_NEKOCAN = "m46_feed_pop";
    public const string POP_ITEM_NEKOJARASI = "m38_neko_pop";
    public const string POP_ITEM_ZURA = "m28_hairpiece_pop";
    public const string POP_ITEM_NATA = "m58_nata_pop";
    public const string POP_ITEM_KAGUYA = "m63_kaguya_pop";
    public const string POP_ITEM_TEA = "m66_tea_pop";
    public const string POP_ITEM_DANGO = "m67_dango_pop";
    public const string POP_ITEM_WATER = "m70_water_pop";
    public const string POP_ITEM_BIER = "m71_beer_pop";
    public const string POP_ITEM_BOOK = "m177_book_pop";
    public const string POP_ITEM_MOHIKAN = "m73_mohawk_pop";
    public const string POP_ITEM_CLOTH = "m79_cloth_pop";
    public const string POP_ITEM_DEVIL = "c44_majin1_pop";
    public const string POP_ITEM_STEP = "m213_step_pop";
    public const string POP_ITEM_NET = "m80_net_pop";
    public const string POP_ITEM_FISHINGNET = "m111_fishing_pop";
    public const string POP_ITEM_SPIDER = "m81_spider1_pop";
    public const string POP_ITEM_ORANGE = "m93_orange_pop";
    public const string POP_ITEM_SPOON = "m97_spoon_pop";
    public const string POP_ITEM_HERO_GLASS = "m98_glasses_pop";
    public const string POP_ITEM_HERO = "c50_hero_pop";
    public const string POP_ITEM_BOSS18 = "c55_boss18_pop";
    public const string POP_ITEM_BLUE_LENS = "m104_lens2_pop";
    public const string POP_ITEM_RED_LENS = "m103_lens1_pop";
    public const string POP_ITEM_FRAME = "m102_frame_pop";
    public const string POP_ITEM_3D_GLASS = "m105_3dglasses_pop";
    public const string POP_ITEM_PUMP = "m116_pump_pop";
    public const string POP_ITEM_KAME = "m122_snapping_pop";
    public const string POP_ITEM_FISHBONE = "m124_bone_pop";
    public const string POP_ITEM_FISHFOOD = "m123_bait_pop";
    public const string POP_ITEM_ROD = "m88_rod1_pop";
    public const string POP_ITEM_FISH = "m125_fish_pop";
    public const string POP_ITEM_RECORD1 = "m128_record1_pop";
    public const string POP_ITEM_RECORD2 = "m129_record2_pop";
    public const string POP_ITEM_RECORD3 = "m130_record3_pop";
    public const string POP_ITEM_RECORD4 = "m131_record4_pop";
    /// <summary>
    /// A single ten-coin image name covers all three TAG_COIN10_ tags.
    /// </summary>
    public const string POP_ITEM_COIN10 = "m144_10yen_pop";
    public const string POP_ITEM_COIN50 = "m143_50yen_pop";
    public const string POP_ITEM_JUICE1 = "m147_juice1_pop";
    public const string POP_ITEM_JUICE2 = "m148_juice2_pop";
    public const string POP_ITEM_SCISSOR = "m155_scissors_pop";
    public const string POP_ITEM_ROPE = "m154_rope2_pop";
    public const string POP_ITEM_SNOWMAN = "m161_snowman1_pop";
    public const string POP_ITEM_BUCKET1 = "m164_bucket1_pop";
    public const string POP_ITEM_BUCKET2 = "m165_bucket2_pop";
    public const string POP_ITEM_HAMMER = "m215_hummer_pop";
    public const string POP_ITEM_TOBACCO = "m169_tabaco_pop";
    public const string POP_ITEM_BANANA = "m178_banana_pop";
    public const string POP_ITEM_ZABUTON = "m176_cushion_pop";
    public const string POP_ITEM_FLOWER = "m189_flower3_pop";
    public const string POP_ITEM_VASE = "m186_vase1_pop";
    public const string POP_ITEM_SPACESUIT = "m196_spacesuit_pop";
    public const string POP_ITEM_ROCKET1 = "m191_rocket1_pop";
    public const string POP_ITEM_ROCKET2 = "m192_rocket2_pop";
    public const string POP_ITEM_ROCKET3 = "m193_rocket3_pop";
    public const string POP_ITEM_ROCKET4 = "m194_rocket4_pop";
    public const string POP_ITEM_ROCKET5 = "m195_rocket5_pop";
    public const string POP_ITEM_DRIVER = "m203_driver_pop";
    /// <summary>
    /// This is item 40, the last entry, and ItemName[39] holds its display name.
    /// </summary>
    public const string POP_ITEM_IMPORTANT = "m207_picture_pop";

    /// <summary>
    /// The value "ITEM_OWN_" differs from the constant's name and ends in an underscore. Appending
    /// a suffix directly gives keys such as "ITEM_OWN_3".
    /// </summary>
    public const string ITEM_ = "ITEM_OWN_";

    /// <summary>
    /// Maps a pop image name to its item number, counting from 1 up to 40 with no gaps. It must
    /// stay the exact inverse of ItemDicToName: adding, removing or renumbering an entry here
    /// without the same change there leaves one lookup direction broken. Only the 40 images listed
    /// have a number. Reading any other pop name, such as the key or remote image, with the indexer
    /// throws KeyNotFoundException, so use TryGetValue or ContainsKey for names that may not be
    /// listed.
    /// </summary>
    public static Dictionary<string, int> ItemDicToNumber
      = new Dictionary<string, int>()
    {
        { POP_ITEM_UMBRELLA, 1},
        { POP_ITEM_CLUB, 2},
        { POP_ITEM_HERA, 3},
        { POP_ITEM_DRINK, 4},
        { POP_ITEM_NEKOJARASI, 5},
        { POP_ITEM_ONION, 6},
        { POP_ITEM_NEKOCAN, 7},
        { POP_ITEM_ZURA, 8},
        { POP_ITEM_NATA, 9},
        { POP_ITEM_KAGUYA, 10},
        { POP_ITEM_TEA, 11},
        { POP_ITEM_DANGO, 12},
        { POP_ITEM_WATER, 13},
        { POP_ITEM_BIER, 14},
        { POP_ITEM_MOHIKAN, 15},
        { POP_ITEM_NET, 16},
        { POP_ITEM_STEP, 17},
        { POP_ITEM_ORANGE, 18},
        { POP_ITEM_SPOON, 19},
        { POP_ITEM_HERO_GLASS, 20},
        { POP_ITEM_3D_GLASS, 21},
        { POP_ITEM_FISHINGNET, 22},
        { POP_ITEM_PUMP, 23},
        { POP_ITEM_FISHFOOD, 24},
        { POP_ITEM_FISHBONE, 25},
        { POP_ITEM_FISH, 26},
        { POP_ITEM_ROD, 27},
        { POP_ITEM_RECORD1, 28},
        { POP_ITEM_JUICE1, 29},
        { POP_ITEM_JUICE2, 30},
        { POP_ITEM_ROPE, 31},
        { POP_ITEM_SCISSOR, 32},
        { POP_ITEM_SNOWMAN, 33},
        { POP_ITEM_BUCKET1, 34},
        { POP_ITEM_HAMMER, 35},
        { POP_ITEM_ZABUTON, 36},
        { POP_ITEM_BOOK, 37},
        { POP_ITEM_BANANA, 38},
        { POP_ITEM_ROCKET1, 39},
        { POP_ITEM_IMPORTANT, 40}
    };

    /// <summary>
    /// Maps an item number from 1 to 40 back to its pop image name. For example, ItemDicToName[39]
    /// gives "m191_rocket1_pop", and ItemDicToNumber of that name gives 39 again. The indexer
    /// throws KeyNotFoundException for 0, 41 or any number outside that range. A new item needs a
    /// pair in both dictionaries, plus a name in ItemName and a detail in ItemDetail at index
    /// number - 1, or the tables fall out of step.
    /// </summary>
    public static Dictionary<int, string> ItemDicToName
      = new Dictionary<int, string>()
    {
        { 1, POP_ITEM_UMBRELLA},
        { 2, POP_ITEM_CLUB},
        { 3, POP_ITEM_HERA},
        { 4, POP_ITEM_DRINK},
        { 5, POP_ITEM_NEKOJARASI},
        { 6, POP_ITEM_ONION},
        { 7, POP_ITEM_NEKOCAN},
        { 8, POP_ITEM_ZURA},
        { 9, POP_ITEM_NATA},
        { 10, POP_ITEM_KAGUYA},
        { 11, POP_ITEM_TEA},
        { 12, POP_ITEM_DANGO},
        { 13, POP_ITEM_WATER},
        { 14, POP_ITEM_BIER},
        { 15, POP_ITEM_MOHIKAN},
        { 16, POP_ITEM_NET},
        { 17, POP_ITEM_STEP},
        { 18, POP_ITEM_ORANGE},
        { 19, POP_ITEM_SPOON},
        { 20, POP_ITEM_HERO_GLASS},
        { 21, POP_ITEM_3D_GLASS},
        { 22, POP_ITEM_FISHINGNET},
        { 23, POP_ITEM_PUMP},
        { 24, POP_ITEM_FISHFOOD},
        { 25, POP_ITEM_FISHBONE},
        { 26, POP_ITEM_FISH},
        { 27, POP_ITEM_ROD},
        { 28, POP_ITEM_RECORD1},
        { 29, POP_ITEM_JUICE1},
        { 30, POP_ITEM_JUICE2},
        { 31, POP_ITEM_ROPE},
        { 32, POP_ITEM_SCISSOR},
        { 33, POP_ITEM_SNOWMAN},
        { 34, POP_ITEM_BUCKET1},
        { 35, POP_ITEM_HAMMER},
        { 36, POP_ITEM_ZABUTON},
        { 37, POP_ITEM_BOOK},
        { 38, POP_ITEM_BANANA},
        { 39, POP_ITEM_ROCKET1},
        { 40, POP_ITEM_IMPORTANT}
    };

    /// <summary>
    /// The value is the same text as the constant's name.
    /// </summary>
    public const string ITEM_COUNT = "ITEM_COUNT";

    //Howto遊び方
    public static string howtoMsg1_JP = "気になったものをタップしてみよう。";
    /// <summary>
    /// The how-to text comes in pairs per language suffix: JP, ZHTW, ZHCN, KO and EN. Message 1
    /// asks the player to tap things that catch their eye; message 2 says obtained items are used
    /// by swiping. These are static fields, not const, so they are read at run time and can be
    /// reassigned.
    /// </summary>
    public static string howtoMsg2_JP = "ゲットしたアイテムはスワイプすると使えるぞ。";
    /// <summary>
    /// Each language needs both its msg1 and msg2 field. A new language means two new fields with
    /// the same suffix.
    /// </summary>
    public static string howtoMsg1_ZHTW = "輕觸看看你覺得好奇的東西吧。";
    public static string howtoMsg2_ZHTW = "獲得的物品可以透過滑動來使用喔。";
    public static string howtoMsg1_ZHCN = "点击一下在意的地方看看吧。";
    public static string howtoMsg2_ZHCN = "获得的物品滑动一下就可以使用了哦。";
    public static string howtoMsg1_KO = "마음에 드는 것을 탭해보자.";
    public static string howtoMsg2_KO = "획득한 아이템은 스와이프하면 쓸 수 있어.";
    public static string howtoMsg1_EN = "Tap any objects that catch your attention.";
    public static string howtoMsg2_EN = "You can use items you've obtained by swiping.";

    /// <summary>
    /// Ends in an underscore for a stage suffix. HINT_SHOWED_SP is a separate complete key for the
    /// special stage, not a suffix of this one.
    /// </summary>
    public const string HINT_SHOWED_STAGE_ = "HINT_SHOWED_STAGE_";
    public const string HINT_SHOWED_SP = "HINT_SHOWED_SP";

    /// <summary>
    /// FROM_SCENE and the three FROM_ values each hold the same text as their names.
    /// </summary>
    public const string FROM_SCENE = "FROM_SCENE";
    public const string FROM_GO = "FROM_GO";
    public const string FROM_CL = "FROM_CL";
    public const string FROM_MENU = "FROM_MENU";

    /// <summary>
    /// Prefix form, like ITEM_ and HINT_SHOWED_STAGE_. Appending a suffix directly gives keys such
    /// as "CLEARED_SCENE_" + "5".
    /// </summary>
    public const string CLEARED_SCENE_ = "CLEARED_SCENE_";

    /// <summary>
    /// Keys have the form "&lt;stage&gt;_&lt;level&gt;" for stages 1 to 32 and levels 1 and 2,
    /// giving 64 Japanese hints. Level 1 gives a nudge, and level 2 gives the concrete steps, as
    /// "1_1" and "1_2" do for the hidden key and door. Reading a key outside that set, such as
    /// "33_1" or "1_3", with the indexer throws KeyNotFoundException.
    /// </summary>
    public static Dictionary<string, string> HintDic = new Dictionary<string, string>()
    {
      { "1_1", "隠された鍵を探してみよう！"},
      { "1_2", "引き出しの中に隠された鍵で扉を開けよう！"},
      { "2_1", "書類を片付けてみよう。"},
      { "2_2", "全ての書類を片付けるとスイッチが出現するので、それを押してみよう！"},
      { "3_1", "どうやら上司はゴルフが大好きみたいだ……。"},
      { "3_2", "ゴルフクラブを上司の横に置いて一回移動した後に脱出だ！"},
      { "4_1", "鍵を取るために上司を離席させよう。"},
      { "4_2", "ヘラを店員に渡して扇風機のスイッチを入れた後に鍵をゲットしよう！"},
      { "5_1", "この扇風機、動きそうだな。"},
      { "5_2", "リモコンで扇風機を動かした後、上司が退いた隙に脱出だ！"},
      { "6_1", "書類をヤギにあげてみよう。"},
      { "6_2", "2つの書類を食べさせた後に移動すると、フンに紛れて鍵が出てくるぞ。"},
      { "7_1", "100円払うと射的が出来るので、色んなものを撃ってみよう！"},
      { "7_2", "右の平社員に撃つこともできるぞ！"},
      { "8_1", "ボウルにエサを入れてみよう。"},
      { "8_2", "エサを入れた後に移動すると上司が退くので、その隙に脱出だ！"},
      { "9_1", "ズラが何かに使えそうだ……。"},
      { "9_2", "ズラをマネキンの上に置いてみよう！"},
      { "10_1", "鉈で竹を切ってみよう。"},
      { "10_2", "かぐや姫を窓から月へ帰した後、竹のところまで戻ってみよう！"},
      { "11_1", "おばあちゃんに何回もお茶をあげてみよう。"},
      { "11_2", "お礼にくれた団子をちゃぶ台に置いて、一度移動してみよう。"},
      { "12_1", "何とかして花に水をあげたいんだけどな……。"},
      { "12_2", "上司にビールを飲ませた後なら水を入手できるぞ！"},
      { "13_1", "あのモヒカン、ヤンキーに似合いそうだなぁ。"},
      { "13_2", "モヒカンをヤンキーに被せてみよう！"},
      { "14_1", "布でランプを磨いてみよう！"},
      { "14_2", "真ん中のランプを磨くと魔人が出てくるので、絨毯に乗せてみよう！"},
      { "15_1", "部屋の隅にひっくり返ったクモがいるぞ。"},
      { "15_2", "クモを巣まで帰してあげよう。"},
      { "16_1", "あの2人、随分長いこと立っているから休憩したいはずだ。"},
      { "16_2", "みかんとテレビを用意して、休憩した隙に脱出だ！"},
      { "17_1", "あの怪獣を何とかしてやっつけたいな……。"},
      { "17_2", "隠れている人にメガネを渡して、怪獣と戦わせてみよう！"},
      { "18_1", "上司が寝ている……。タップしてみよう！"},
      { "18_2", "右の部屋のイスに上司を座らせて3Dメガネを掛けさせると、何かが起こるぞ……！"},
      { "19_1", "池の中に何かありそうだな……。"},
      { "19_2", "カメを網で捕まえた後、水槽に入れてあげよう！"},
      { "20_1", "クジラに色々なものをあげてみよう。"},
      { "20_2", "釣り竿で水槽の魚を釣って、クジラにあげてみよう。"},
      { "21_1", "入手したレコード盤をターンテーブルに置いてみよう。"},
      { "21_2", "DとJの色に合わせて、レコード盤を置いてみよう。"},
      { "22_1", "扉の前のヤンキーたち、どうにかして退かせないかな……。"},
      { "22_2", "釣り竿をヤンキーたちに渡すと、何かが起こるぞ！"},
      { "23_1", "大富豪が冷たい飲み物を欲しがっているぞ！"},
      { "23_2", "お局に温かい飲み物をあげた後、100円を落とすぞ！"},
      { "24_1", "ベルを鳴らして、上司たちを部屋から退出させてみよう。"},
      { "24_2", "犬を繋いでいるリードをハサミで切って入手し、窓から脱出だ！"},
      { "25_1", "雪だるまを暖炉の前に置くとバケツが入手でき、水を汲めるぞ！"},
      { "25_2", "暖炉の火を消した後、サンタがベッドの靴下にプレゼントを入れてくれるぞ！"},
      { "26_1", "上司がタバコを吸いたそうにしているぞ。"},
      { "26_2", "上司にタバコを渡した後、ダンボールの中に隠れてみよう。"},
      { "27_1", "上司の下に座布団を5枚敷くために、まずはヤンキーの2枚をかっぱらおう！"},
      { "27_2", "平社員にバナナをあげると、隠れていた座布団が入手できるぞ！"},
      { "28_1", "ランプの色を変化させて、ボタンで答え合わせしてみよう。"},
      { "28_2", "ネクタイの色とランプの色を合わせてみよう！左から青・黄・赤だ！"},
      { "29_1", "上司の隣にハチを呼んで、退かせてみよう！"},
      { "29_2", "上司が退いた後、虫網でハチを捕まえてから脱出だ！"},
      { "30_1", "部品を集めてロケットを完成させよう！"},
      { "30_2", "完成したロケットを発射台に配置し、宇宙服をスワイプだ！"},
      { "31_1", "どこかに鍵が隠されている気がするな。"},
      { "31_2", "植木鉢の下が怪しいぞ！"},
      { "32_1", "若手社員を何とかして退社させよう。"},
      { "32_2", "ドライバーで配電盤を開けた後、ブレーカーを落とそう！"}
    };

    // アイテムの一覧
    public static readonly ReadOnlyCollection<string>
    ItemName = new ReadOnlyCollection<string>(
    new string[] {
      "ビニール傘",
      "ゴルフクラブ",
      "ヘラ",
      "栄養ドリンク",
      "猫じゃらし",
      "玉ねぎ",
      "ネコ缶",
      "ヅラ",
      "鉈",
      "姫",
      "緑茶",
      "団子",
      "水",
      "ビール",
      "モヒカン",
      "虫網",
      "脚立",
      "みかん",
      "スプーン",
      "赤いメガネ",
      "3Dメガネ",
      "魚とり網",
      "ポンプ",
      "エサ",
      "魚の骨",
      "魚",
      "釣り竿",
      "レコード",
      "あったか～いジュース",
      "つめた～いジュース",
      "リード",
      "ハサミ",
      "雪だるま",
      "バケツ",
      "ハンマー",
      "座布団",
      "ムフフな本",
      "バナナ",
      "ロケット",
      "たいせつなもの"
    });

    /// <summary>
    /// ItemDetail and ItemName above are both 40-entry read-only lists in item-number order, so
    /// item n reads index n - 1. For example, pump is item 23, and ItemDetail[22] is the pump text.
    /// These readonly fields cannot be reassigned, and their entries cannot be replaced through the
    /// collection. Any index outside 0 to 39 throws ArgumentOutOfRangeException. Adding an entry to
    /// one list without the other shifts which text matches which item.
    /// </summary>
    public static readonly ReadOnlyCollection<string>
    ItemDetail = new ReadOnlyCollection<string>(
    new string[] {
      "気が付くとすごい貯まってるよね。",
      "上司が隠し持っているクラブだ。誰もいなくなった職場でこっそり練習しているらしいぞ。",
      "パッと見だと武器みたいだよね。",
      "ハードな仕事もこれを飲んで乗り切るんだ！",
      "正式名称はイネ科エノコログサ属エノコログサっていうらしいよ。",
      "犬猫には毒だから絶対にあげないようにしよう。",
      "おいしそうだからって人間が食べちゃダメだからな！",
      "男の器というものは毛髪の量で決まるのではない。",
      "女の子がコレを持ってたらかなりビビるよね。",
      "月に住んでるお姫さまって言えば聞こえがいいけど、それって宇宙人じゃ……？",
      "緑茶と烏龍茶と紅茶が全部同じ茶葉だって知った時はみんな驚くよね。",
      "おいしそうな団子だ。上に何も掛かっていない団子を食べると気軽に極貧生活を味わえるぞ。",
      "利き酒をする時は合間に水を飲んで口内をリセットするけど、利き水の時はどうするんだろうね？",
      "缶を開けた時の「プシュッ！」って音もおいしさの中に含まれていると思うの！",
      "これを被って軍服を着ると危険人物認定されるから、間違っても選挙演説には行くなよ！",
      "これでメダカとかザリガニを捕ろうとすると、すぐに破れちゃうんだよねぇ……。",
      "手軽にドキドキを味わえるおもちゃだ。",
      "給食に出たみかんの皮から汁を飛ばしてきた加藤君は今も元気かな？",
      "手品師のように必死で曲げようとしたよね。",
      "掛けるとヒーローになれそうな気がしてくるぞ！",
      "「VR 会社バックれる」\nってどうかなぁ～？？",
      "メダカとかザリガニを捕りたきゃ最初からこれを使おうネ！",
      "水を抜くためのポンプだ。Made in Germany。",
      "残りはスタッフがおいしくいただきました。",
      "小骨が喉に刺さった時はごはんを飲みこむといいらしいよ。",
      "水族館で泳いでる魚。食卓に並ぶ魚。どちらも一緒。",
      "フリマアプリに出品してもあまりいい値段で売れなさそうだ。",
      "A面B面ってもう死語だよね。",
      "寒い身体に染み渡りますよね。",
      "夏に汗びっしょりの時にグビグビ飲むと生き返った気分になりますよね。",
      "紐って色々な結び方があって奥深い世界だよね。",
      "切れ味のいいハサミだ。取扱注意。",
      "都会っ子の憧れ。",
      "プラスチック製。ひっくり返して裏面をスティックで叩くと、タムタムみたいな音がするぞ。",
      "叩く対象物によってヘッドの素材をプラスチック・ナイロン・ゴムと使い分けるのが大事だぞ。",
      "クッションにしたり2つ折にして枕にしたり、結構使えるよね。",
      "コンビニでトイレ行く時とか、ついチラッと見ちゃうよね。",
      "熟成と腐りかけのギリギリを攻めたバナナ。",
      "スペースデブリになる前の姿。",
      "忘れないようにしよう。"
    });
}
