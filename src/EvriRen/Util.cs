/*
 * Holds small static helpers: a flat JSON reader, a millisecond clock and hex conversion for
 * colours.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using LitJson;

namespace EvriRen
{
    public class Util
    {
        /// <summary>
        /// Reads the whole token stream and records each scalar value under the most recent
        /// property name, so nested objects are flattened into one dictionary. Because Add is used,
        /// a repeated key throws. That happens when the same name appears at two levels or when an
        /// array holds more than one scalar.
        /// </summary>
        public static Dictionary<string, object> parseJson(string jsonString)
        {
            Dictionary<string, object> dictionary = new Dictionary<string, object>();

            JsonReader reader = new JsonReader(jsonString);

            string key = string.Empty;
            while (reader.Read())
            {
                if (reader.Token == JsonToken.PropertyName)
                {
                    key = reader.Value.ToString();
                }

                // Relies on LitJson's token order. The range covers int, long, double and string
                // values, so booleans and nulls are skipped.
                if (reader.Token >= JsonToken.Int && reader.Token <= JsonToken.String)
                {
                    dictionary.Add(key, reader.Value);
                }
            }

            return dictionary;
        }

		/// <summary>
		/// A tick is 100 ns, so dividing by 10000 gives milliseconds of local time: one second is
		/// 10,000,000 ticks, which gives 1000.
		/// </summary>
		public static long GetTickCount()
		{
			return DateTime.Now.Ticks / 10000;
		}

        /// <summary>
        /// Alpha is dropped; for example (255,128,0,x) gives "FF8000".
        /// </summary>
        public static String colorToHex(Color32 color)
        {
            string hex = color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
            return hex;
        }

        /// <summary>
        /// Needs at least six hex digits after any "0x" or "#" is stripped, or Substring throws.
        /// Alpha is read only at exactly eight digits, so "#FF8000" gives r=255, g=128, b=0, a=255.
        /// </summary>
        public static Color hexToColor(string hex)
        {
            hex = hex.Replace ("0x", "");//in case the string is formatted 0xFFFFFF
            hex = hex.Replace ("#", "");//in case the string is formatted #FFFFFF 
            byte a = 255;//assume fully visible unless specified in hex 
            byte r = byte.Parse(hex.Substring(0,2), System.Globalization.NumberStyles.HexNumber);
            byte g = byte.Parse(hex.Substring(2,2), System.Globalization.NumberStyles.HexNumber);
            byte b = byte.Parse(hex.Substring(4,2), System.Globalization.NumberStyles.HexNumber);
            //Only use alpha if the string has enough characters 
            if(hex.Length == 8){ 
                a = byte.Parse(hex.Substring(6, 2),System.Globalization.NumberStyles.HexNumber);
            }
            return new Color32(r,g,b,a);
        }
    }
}
