/*
 * Static pass-throughs to SimpleJson's deserializer and serializer, adding no handling of their
 * own.
 */
using SimpleJson;
public class XJson
{

	public static object decode(string json_str){
		return SimpleJson.SimpleJson.DeserializeObject (json_str);
	}

	public static string encode(object obj){
		return SimpleJson.SimpleJson.SerializeObject (obj);
	}
}
