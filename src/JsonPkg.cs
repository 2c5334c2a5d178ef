/*
 * Settable holder for JSON data read with Newtonsoft: a header object, the version as text and as
 * a number, two key strings and two arrays.
 */
using Newtonsoft.Json.Linq;

namespace CalraDex {
  public class JsonPkg {
    public JObject Header { get; set; }
    public string jsonVer { get; set; }
    public int jsonVerInt { get; set; }
    public string base64BackupKey { get; set; }
    public string base64AuthAppKey { get; set; }
    public JArray objectList { get; set; }
    public JArray iOrderList { get; set; }
  }
}
