
/// <summary>
/// Carries a platform, app version, revision and file count to and from JSON under snake_case keys.
/// The JSON constructor truncates numbers to int and leaves absent fields at 0 or null. The other
/// constructor stores the REVPLATFORM value as its int (IOS 1, ANDROID 2, WINDOWS 3). ToJson writes
/// all four fields into a pooled object, so its output reads back through the JSON constructor.
/// </summary>
public class CurrentRev
{
  private const string KEY_PLATFORM = "platform";
  private const string KEY_APP_VERSION = "app_version";
  private const string KEY_REVISION = "revision";
  private const string KEY_NUMBER_OF_FILES = "number_of_files";

  public int platform;
  public string app_version;
  public int revision;
  public int number_of_files;

  public CurrentRev(JSONObject jo)
  {
    if (jo[KEY_PLATFORM] != null)
      platform = (int)jo[KEY_PLATFORM].n;
    if (jo[KEY_APP_VERSION] != null)
      app_version = jo[KEY_APP_VERSION].str;
    if (jo[KEY_REVISION] != null)
      revision = (int)jo[KEY_REVISION].n;
    if (jo[KEY_NUMBER_OF_FILES] != null)
      number_of_files = (int)jo[KEY_NUMBER_OF_FILES].n;
  }

  public CurrentRev(CurrentRev.REVPLATFORM rev_platform, string app_version, int revision, int number_of_files)
  {
    this.platform = (int)rev_platform;
    this.app_version = app_version;
    this.revision = revision;
    this.number_of_files = number_of_files;
  }

  public JSONObject ToJson()
  {
    JSONObject jo = JSONObjectPool.Get(JSONObject.Type.OBJECT);
    jo.AddField(KEY_PLATFORM, platform);
    jo.AddField(KEY_APP_VERSION, app_version);
    jo.AddField(KEY_REVISION, revision);
    jo.AddField(KEY_NUMBER_OF_FILES, number_of_files);
    return jo;
  }

  public enum REVPLATFORM
  {
    IOS = 1,
    ANDROID = 2,
    WINDOWS = 3,
  }
}
