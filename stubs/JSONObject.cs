// Stand-in for the JSONObject asset: reads a flat JSON object of strings (the parsing is System.Text.Json's).
using System.Collections.Generic;
using System.Text.Json;

public class JSONObject
{
	private readonly string json;

	public JSONObject(string str)
	{
		this.json = str;
	}

	public Dictionary<string, string> ToDictionary()
	{
		return JsonSerializer.Deserialize<Dictionary<string, string>>(this.json);
	}
}
