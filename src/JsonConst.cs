/*
 * Public static fields holding string values for JSON keys, the version and backup handling, plus
 * one integer limit; none of them are readonly, so any code can reassign them.
 */
namespace CalraDex {
  class JsonConst {
    public JsonConst() {
    }

    public static string SUPPORTED_JSON_VER = "2";
    public static string JSON_PREFIX = "ykmspk52m";
    public static string JSON_KEY_BK = "NiG0x8wY";
    public static string JSON_KEY_AU = "Xg1yC5op";
    public static string JSON_KEY_OB = "object_list";
    public static string JSON_VER = "json_ver";
    public static string JSON_ITEM_ORDER = "iorder_list";
    public static string BACKUP_NEWLINE = "z+S07xOcGnnaUmfQW940oA==";
    public static int OBJECT_MAX = 30;
  }
}
