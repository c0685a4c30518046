/*
 * When the component starts, it downloads text from the static mainServerUrl, which must be set
 * before Start runs. On success it copies a CanshowCustomPopup value and seven game and image URL
 * pairs into PlayerPrefs. Parsing is plain string splitting on <key>, <string> and <integer> tags,
 * not an XML parser. Keys and values are collected in two lists and paired by position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GetSplashLink : MonoBehaviour
{

     public  static string mainServerUrl;
     public static string sameAppCheck;
    private WWW www;


    Dictionary<string, string> ratingDictionary = new Dictionary<string, string>();

    void Start()
    {
        StartCoroutine(GetUrl(mainServerUrl));
    }

    IEnumerator GetUrl(string url)
    {
        www = new WWW(url);

        // Wait until the request is done
        yield return www;

        // Only an empty error counts as success; on failure nothing is written and old PlayerPrefs
        // values stay.
        if (string.IsNullOrEmpty(www.error))
        {
            ratingDictionary = manipulateXMLString(www.text);

            // A missing key makes the indexer throw, which ends the coroutine and leaves later
            // keys unwritten.
            PlayerPrefs.SetString("CanshowCustomPopup", ratingDictionary["CanshowCustomPopup"].ToString());

            // Expects Game1Url and Image1Url through Game7Url and Image7Url, with i running from 1
            // to 7 inclusive.
            for (int i = 1; i <= 7; i++)
            {
                PlayerPrefs.SetString("Game"+i+"Url", ratingDictionary["Game"+i+"Url"].ToString());
                PlayerPrefs.SetString("Image" + i + "Url", ratingDictionary["Image" + i + "Url"].ToString());
            }
            
        }
    }

    Dictionary<string, string> manipulateXMLString(string xmlFile)
    {
        List<string> ratingKeyList = new List<string>();
        List<string> ratingValueList = new List<string>();
        Dictionary<string, string> ratingInfoDictionary = new Dictionary<string, string>();
        var keyName = string.Empty;
        var keyValue = string.Empty;

        // Splitting on opening tags leaves each piece ending in its closing tag;
        // "<key>a</key><string>b</string>" gives "", "a</key>" and "b</string>".
        string[] paralist = xmlFile.Split(new[] { "<key>", "<string>","<integer>" }, System.StringSplitOptions.None);
        foreach (string param in paralist)
        {
            if (param.Contains("</key>"))
            {
                keyName = param.Replace("</key>", string.Empty);
                keyName = keyName.Trim();
                ratingKeyList.Add(keyName);
            }

            if (param.Contains("</string>"))
            {

                // A piece that also holds </dict> has trailing markup, so it is cut at its first
                // closing tag rather than having one tag name removed.
                if (param.Contains("</dict>"))
                {
                    int indexValue = param.IndexOf("</");

                    var dictstring = param;

                    // A piece starting with its closing tag (index 0) adds an empty value.
                    if (indexValue >= 0)
                    {
                        dictstring = dictstring.Substring(0, indexValue);
                        dictstring = dictstring.Trim();
                        ratingValueList.Add(dictstring);
                    }

                }
                else
                {
                    keyValue = param.Replace("</string>", string.Empty);
                    keyValue = keyValue.Trim();
                    ratingValueList.Add(keyValue);
                }

            }
            else if (param.Contains("</integer>"))
            {
                if (param.Contains("</dict>"))
                {
                    int indexValue = param.IndexOf("</");

                    var dictstring = param;

                    if (indexValue >= 0)
                    {
                        dictstring = dictstring.Substring(0, indexValue);
                        dictstring = dictstring.Trim();
                        ratingValueList.Add(dictstring);
                    }
                }
                else
                {
                    keyValue = param.Replace("</integer>", string.Empty);
                    keyValue = keyValue.Trim();
                    ratingValueList.Add(keyValue);
                } 
            }

        }


        // Each key needs a value at the same index; a missing value or a duplicate key throws.
        for (int i = 0; i < ratingKeyList.Count; i++)
        {
          ratingInfoDictionary.Add(ratingKeyList[i], ratingValueList[i]);
        }

        return ratingInfoDictionary;
    }


    void Update()
    {


    }



    }
