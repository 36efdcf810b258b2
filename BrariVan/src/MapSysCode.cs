/*
 * Plain data holders. MapSysCode pairs a channel name with a remote index. MapSysCodeSysParam
 * pairs a channel name with a remote name and a remote type, which is stored as the enum's name
 * string.
 */
namespace BrariVan
{
  public class MapSysCode
  {
    public MapSysCode()
    {
    }

    public MapSysCode(string channelName, int remoteIndex)
    {
      ChannelName = channelName;
      Index = remoteIndex;
    }
    public string ChannelName { get; set; }
    public int Index { get; set; }
  }
  public class MapSysCodeSysParam
  {
    public MapSysCodeSysParam()
    {
    }

    public MapSysCodeSysParam(string channelName, string name, Model.Map.eRemoteType type)
    {
      ChannelName = channelName;
      RemoteName = name;
      Type = type.ToString();
    }

    public MapSysCodeSysParam(Model.Map map)
    {
      ChannelName = map.ChannelName;
      RemoteName = map.Name;
      Type = map.Type.ToString();
    }

    public string ChannelName { get; set; }
    public string RemoteName { get; set; }
    public string Type { get; set; }
  }
}
