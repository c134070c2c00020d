/*
 * Holds the parts of a content download location. It reads them from, or writes them to, a JSON
 * object under fixed keys, and joins them into a path string. The JSON constructor leaves a field
 * at its default (null or 0) when its key is absent. The other constructor always starts the patch
 * count at 0, which number_of_patch can change later.
 */
using System;
using System.Text;

public class ContentsURL : IComparable
{
  private const string KEY_ROOT = "root";
  private const string KEY_SELECTION = "selection";
  private const string KEY_PLATFORM = "platform";
  private const string KEY_VERSION = "version";
  private const string KEY_REVISION = "revision";
  private const string KEY_NUMBER_OF_FILES = "numberOfFiles";
  private const string KEY_NUMBER_OF_PATCH = "numberOfPatch";
  private string m_root;
  private string m_selection;
  private string m_platform;
  private string m_version;
  private string m_revision;
  private int m_numFiles;
  private int m_numPatch;

  /// <summary>
  /// Numbers are read as the JSON number and truncated by the int cast, so 3.9 becomes 3.
  /// </summary>
  public ContentsURL(JSONObject jo)
  {
    if (jo[KEY_ROOT] != null)
      m_root = jo[KEY_ROOT].str;
    if (jo[KEY_SELECTION] != null)
      m_selection = jo[KEY_SELECTION].str;
    if (jo[KEY_PLATFORM] != null)
      m_platform = jo[KEY_PLATFORM].str;
    if (jo[KEY_VERSION] != null)
      m_version = jo[KEY_VERSION].str;
    if (jo[KEY_REVISION] != null)
      m_revision = jo[KEY_REVISION].str;
    if (jo[KEY_NUMBER_OF_FILES] != null)
      m_numFiles = (int)jo[KEY_NUMBER_OF_FILES].n;
    if (jo[KEY_NUMBER_OF_PATCH] != null)
      m_numPatch = (int)jo[KEY_NUMBER_OF_PATCH].n;
  }

  /// <summary>
  /// Reused by ToURLString, which clears it at the start of each call instead of allocating a new
  /// builder.
  /// </summary>
  private StringBuilder tmp_sb = new StringBuilder();

  public ContentsURL(string root, string selection, string platform, string version, string revision, int numFiles)
  {
    m_root = root;
    m_selection = selection;
    m_platform = platform;
    m_version = version;
    m_revision = revision;
    m_numFiles = numFiles;
    m_numPatch = 0;
  }

  /// <summary>
  /// Every field is written, null strings included, into an object taken from JSONObjectPool.
  /// </summary>
  public JSONObject ToJson()
  {
    JSONObject jo = JSONObjectPool.Get(JSONObject.Type.OBJECT);
    jo.AddField(KEY_ROOT, m_root);
    jo.AddField(KEY_SELECTION, m_selection);
    jo.AddField(KEY_PLATFORM, m_platform);
    jo.AddField(KEY_VERSION, m_version);
    jo.AddField(KEY_REVISION, m_revision);
    jo.AddField(KEY_NUMBER_OF_FILES, m_numFiles);
    jo.AddField(KEY_NUMBER_OF_PATCH, m_numPatch);
    return jo;
  }

  public string ToURLString()
  {
    // Root and selection are joined with no separator. Root "a/", selection "b", platform "p",
    // version "1" and revision "7" give "a/b/p/1/7".
    tmp_sb.Remove(0, tmp_sb.Length);
    tmp_sb.Append(m_root);
    tmp_sb.Append(m_selection);
    tmp_sb.Append("/");
    tmp_sb.Append(m_platform);
    tmp_sb.Append("/");
    tmp_sb.Append(m_version);
    tmp_sb.Append("/");
    tmp_sb.Append(m_revision);
    return tmp_sb.ToString();
  }

  public int number_of_files
  {
    get
    {
      return m_numFiles;
    }
  }

  public int number_of_patch
  {
    get
    {
      return m_numPatch;
    }
    set
    {
      m_numPatch = value;
    }
  }

  /// <summary>
  /// Returns 0 only when root, selection, platform, version, revision and file count all match,
  /// with ordinal string comparison. The patch count is not compared. Any other case, including an
  /// argument that is not a ContentsURL, gives -1.
  /// </summary>
  public int CompareTo(object obj)
  {
    ContentsURL other = obj as ContentsURL;
    if (other == null)
      return -1;
    if (string.Equals(m_root, other.m_root) && string.Equals(m_selection, other.m_selection) && string.Equals(m_platform, other.m_platform)
        && string.Equals(m_version, other.m_version) && string.Equals(m_revision, other.m_revision) && m_numFiles == other.m_numFiles)
      return 0;
    return -1;
  }
}
