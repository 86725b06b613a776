/*
 * Splits a URL query or a bare argument string into a Hashtable of name/value strings, pairing the
 * text around '=' inside each '&'-separated piece, without any decoding.
 */
using UnityEngine;
using System.Collections;

public class ParserSrcValue {
    public static Hashtable ParseFullURL() {
       return ParseFullURL(Application.srcValue);
    }
    
    public static Hashtable ParseFullURL(string str) {
        // Only the text between the first and second '?' is parsed, and with no '?' the result is
        // null; e.g. page?a=1&b=2 gives {a:1, b:2}.
        string[] split = str.Split(new char[] { '?' });
        if (split.Length > 1) {
            Hashtable hash = new Hashtable();

            split = split[1].Split(new char[] { '&' });
            if (split.Length > 0) {
                for (int i = 0; i < split.Length; i++) {
                    string[] part = split[i].Split(new char[] { '=' });
                    // Pieces without exactly one '=' are skipped; a repeated name makes
                    // Hashtable.Add throw.
                    if (part.Length == 2) {
                        hash.Add(part[0], part[1]);
                    }
                }
            }

            return hash;
        }

        return null;
    }
    
    public static Hashtable ParseArgs(string str) {
        Hashtable hash = new Hashtable();

        string[] split = str.Split(new char[] { '&' });
        if (split.Length > 0) {
            for (int i = 0; i < split.Length; i++) {
                string[] part = split[i].Split(new char[] { '=' });
                if (part.Length == 2) {
                    hash.Add(part[0], part[1]);
                }
            }
        }

        return hash;
    }
}
