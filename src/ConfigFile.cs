/*
 * Holds settings read from a Config text resource. These are key=value pairs plus named list
 * sections written as <name> … </name>. Awake loads and parses the resource into myConfig and
 * myListConfig. Set updates one key and rewrites Config.ini under the streaming assets folder from
 * both dictionaries. Comment lines, and lines that are not a single key=value pair, are kept in
 * myConfig under generated keys "#0", "#1" and so on, so Save writes them back. GetListEditor
 * parses the ini file on its own and needs no instance.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ConfigFile : Singleton<ConfigFile>
{
    private Dictionary<string, string> myConfig;
    private Dictionary<string, List<string>> myListConfig;

    private string iniPath;
    private string iniFile;
    /// <summary>
    /// Counts generated comment keys; reset on each parse, so the keys restart at "#0".
    /// </summary>
    private int myCommentCount;
    /// <summary>
    /// Name of the list section being read, or empty when the parser is outside one.
    /// </summary>
    private string myListKey = string.Empty;

    protected override void Awake()
    {
        base.Awake();
        gameObject.name = "ConfigFile";

        myConfig = new Dictionary<string, string>();
        myListConfig = new Dictionary<string, List<string>>();
        iniPath = Application.streamingAssetsPath;
        // Only Save and GetListEditor use this path; Load reads the Resources asset instead.
        iniFile = "/Config.ini";

        Load();
    }

    // Write Config to ini file
    private void Save()
    {
        // The file is rebuilt from myConfig, then each list section.
        if( System.IO.File.Exists( iniPath + iniFile ) )
        {
            System.IO.File.Delete(iniPath + iniFile);
        }

        System.IO.StreamWriter writer = System.IO.File.CreateText( iniPath + iniFile );
        
        foreach(KeyValuePair<string, string> pair in myConfig)
        {
            // write comments directly
            string val = ( pair.Key.StartsWith("#") ? pair.Value : string.Concat( pair.Key, "=", pair.Value ) );
            writer.WriteLine( val );
        }

        foreach( KeyValuePair<string, List<string>> list in myListConfig )
        {
            // All lists are written after all plain entries, so a list's position among the
            // settings is not kept.
            writer.WriteLine( "<" + list.Key + ">" );
            foreach( string entry in list.Value )
            {
                writer.WriteLine( entry );
            }
            writer.WriteLine( "</" + list.Key + ">" );
        }

        writer.Close();
    }

    // get option by key
    public string Get(string key)
    {
        // A missing key reads as an empty string, not null.
        if ( myConfig.ContainsKey(key) ) return myConfig[key];
        return string.Empty;
    }

    public static List<string> GetListEditor( string key )
    {
        // Repeats the rules of ParseLines on local dictionaries. A missing file, or a key the file
        // does not define, makes the final lookup throw KeyNotFoundException.
        Dictionary<string, string> config = new Dictionary<string, string>();
        Dictionary<string, List<string>> listConfig = new Dictionary<string, List<string>>();

        string listKey = string.Empty;
        string path = Application.streamingAssetsPath;
        string filename = "/Config.ini";
        
        if( System.IO.File.Exists( path + filename ) )
        {
            int k = 0;
            string[] lines = System.IO.File.ReadAllLines( path + filename );
            foreach( string line in lines )
            {
                if( line.StartsWith( "#" ) )
                {
                    config.Add( string.Concat( "#", k ), line );
                    ++k;
                }
                else if( line.StartsWith( "<" ) && listKey == string.Empty )
                {
                    // Outside a section, any line starting with "<" opens one. '<' and '>' become
                    // spaces and are trimmed, so "<levels>" gives the key "levels".
                    listKey = line.Replace('<',' ').Replace('>',' ').Trim();
                    listConfig.Add( listKey, new List<string>() );
                }
                else if( listKey != string.Empty )
                {
                    // Inside a section, any line starting with "<" closes it, whatever name it
                    // carries.
                    if( line.StartsWith( "<" ) )
                    {
                        listKey = string.Empty;
                    }
                    else
                    {
                        listConfig[ listKey ].Add( line.Trim() );
                    }
                }
                else
                {
                    // Only a line with exactly one '=' is a setting; "a=b=c" or a blank line is
                    // kept as a comment entry.
                    string[] split = line.Split('=');
                    if (split.Length == 2)
                    {
                        config.Add( split[0], split[1] );
                    }
                    else
                    {
                        config.Add( string.Concat( "#", k ), split[0] );
                        ++k;
                    }
                }
            }
        }

        return listConfig[ key ];
    }

    // get option by key
    public List<string> GetList(string key)
    {
        // An unknown list name gives null, unlike Get, which gives an empty string.
        if ( myListConfig.ContainsKey(key) ) return myListConfig[key];
        return null;
    }
    
    // set option by key
    public void Set( string key, string value )
    {
        // Every Set rewrites the whole file, so setting several keys writes it several times.
        if( myConfig.ContainsKey(key) ) myConfig[key] = value;
        else myConfig.Add( key, value );

        Save();
    }

    public void ParseLines( string[] lines )
    {
        // Both dictionaries and the parse state are cleared first, so a second call replaces the
        // earlier contents rather than merging with them.
        myConfig.Clear();
        myListConfig.Clear();
        myListKey = string.Empty;
        myCommentCount = 0;

        foreach( string line in lines )
        {
            if( line.StartsWith( "#" ) )
            {
                myConfig.Add( string.Concat( "#", myCommentCount ), line );
                ++myCommentCount;

            }
            else if( line.StartsWith( "<" ) && myListKey == string.Empty )
            {
                myListKey = line.Replace('<',' ').Replace('>',' ').Trim();
                myListConfig.Add( myListKey, new List<string>() );
            }
            else if( myListKey != string.Empty )
            {
                if( line.StartsWith( "<" ) )
                {
                    myListKey = string.Empty;
                }
                else
                {
                    myListConfig[ myListKey ].Add( line.Trim() );
                }
            }
            else
            {
                string[] split = line.Split('=');
                if (split.Length == 2)
                {
                    // A key or section name that appears twice makes Add throw ArgumentException.
                    myConfig.Add( split[0], split[1] );
                }
                else
                {
                    myConfig.Add( string.Concat( "#", myCommentCount ), split[0] );
                    ++myCommentCount;
                }
            }
        }
    }

    // read options from the Config resource
    private void Load()
    {
        // The asset is found by the name "Config" in a Resources folder, without a file extension.
        var data = Resources.Load<TextAsset>("Config");
        // CRLF and LF files alike.
        ParseLines( data.text.Split( new string[] { "\r\n", "\n" }, System.StringSplitOptions.None ) );
    }
}
