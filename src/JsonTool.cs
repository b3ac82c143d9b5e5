/*
 * Loads a JSON text asset from Resources/Data, picks one top-level entry by key, and flattens it
 * into a Dictionary. LitJson parses the file and reserializes the chosen entry, and ToDictionary
 * then scans that text again with regular expressions. Each call reparses the whole file and
 * overwrites the shared data field.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class JsonTool : Singleton<JsonTool> {
    JsonData data;

	public Dictionary<string,object> ResolveJsonShip(string filename,int shipId)
    {
        TextAsset textAsset = Resources.Load("Data/"+filename, typeof(TextAsset)) as TextAsset;
        data = JsonMapper.ToObject(textAsset.text);
        // Entries are keyed by the ship ID as a string, so 1001 reads data["1001"].
        return ToDictionary(data[shipId.ToString()].ToJson());
    }

    public Dictionary<string, object> ResolveJsonTower(string filename,string name)
    {
        TextAsset textAsset = Resources.Load("Data/" + filename, typeof(TextAsset)) as TextAsset;
        data = JsonMapper.ToObject(textAsset.text);
        return ToDictionary(data[name].ToJson());
    }
    public static Dictionary<string, object> ToDictionary(string JsonData)
    {//Json转Dictionary<string,Object>
        object data = null;
        Dictionary<string, object> js = new Dictionary<string, object>();
        // A top-level array is stored under the single key List, with one dictionary for each
        // {...} block.
        if (JsonData.StartsWith("["))
        {//当前数据是数组[{},{}]
            List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
            MatchCollection list_match = Regex.Matches(JsonData, @"{[\s\S]+?}");
            foreach (Match match in list_match)
            {
                list.Add(ToDictionary(match.ToString()));
            }
            data = list;
            js.Add("List", data);
        }
        else
        {//当前数据是字典{"":"","":[{},{}],"":""}

            // Group 1 is the key, group 2 the value: an array, null, a boolean, a quoted string or
            // a number with an optional minus, fraction and exponent.
            MatchCollection matches = Regex.Matches(JsonData, "\"(.+?)\": {0,1}(\\[[\\s\\S]+?\\]|null|true|false|\".+?\"|-{0,1}\\d*(?:\\.\\d+){0,1}(?:[eE][-+]{0,1}\\d+){0,1})");
            foreach (Match item in matches)
            {
                try
                {
                    if (item.Groups[2].ToString().StartsWith("["))
                    {
                        List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
                        MatchCollection list_match = Regex.Matches(item.Groups[2].ToString(), @"{[\s\S]+?}");
                        foreach (Match match in list_match)
                        {
                            list.Add(ToDictionary(match.ToString()));
                        }
                        data = list;
                    }
                    else if (item.Groups[2].ToString().ToLower() == "null")
                    {
                        data = null;
                    }
                    else
                    {
                        string s = item.Groups[2].ToString();
                        // Every scalar becomes a trimmed string: "Name":"Fletcher" gives Fletcher
                        // and "Hp":100 gives the string 100, so callers must parse numbers
                        // themselves.
                        data = s.Replace('"', ' ').Trim();
                    }
                    // A repeated key makes Add throw, and the empty catch drops it, so the first
                    // value is kept.
                    js.Add(item.Groups[1].ToString(), data);
                }
                catch
                {
                }
            }
        }
        return js;
    }
}
