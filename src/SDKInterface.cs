/*
 * Lazily created, process-wide holder for channel settings. SetChannelInfo decodes a JSON string
 * into a Hashtable and keeps its "ChannelName" entry, after which channelName and
 * GetChannelValueByKey read from it. Until SetChannelInfo runs the table is null, so
 * GetChannelValueByKey throws NullReferenceException.
 */
using System.Collections;

public class SDKInterface
{
    private static SDKInterface _instance = null;
    /// <summary>
    /// This struct is stored in a field, so calling Parse on it updates the field in place.
    /// </summary>
    protected ChannelInfo _channelInfo;

    public static SDKInterface Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SDKInterface();
            }

            return _instance;
        }
    }

    public string channelName
    {
        get { return _channelInfo.channelName; }
    }

    public object GetChannelValueByKey(string key)
    {
        return _channelInfo.GetValue(key);
    }

    public void Init()
    {
    }

    public void SetChannelInfo(string jsonStr)
    {
        _channelInfo.Parse(jsonStr);
    }

    protected struct ChannelInfo
    {
        private Hashtable _ht;

        public string channelName;

        public void Parse(string jsonStr)
        {
            _ht = EvroLio.Utils.FCJson.jsonDecode(jsonStr) as Hashtable;
            // The as-cast leaves channelName null when the key is missing or its value is not a
            // string.
            channelName = _ht["ChannelName"] as string;
        }

        public object GetValue(string key)
        {
            return _ht[key];
        }
    }
}
