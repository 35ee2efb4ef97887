/*
 * Translates a raw input pair, a modifier and a key, into a named button through two independent
 * static lookup tables. MapSimplified and Mapping both fold a pair into one int, modifier * 10000
 * + key, and use that int as the Hashtable key. MapSimplified stores codes already in folded form,
 * while Mapping stores EventKey objects and folds them when adding them. Each class's Init must
 * run once before its FindKey or GetFpKeyName; until then every lookup misses and yields the
 * not-found value and an empty name. The enums at the end hold a return-code pair and LED bit
 * values.
 */
using System;
using System.Linq;

namespace FPMap
{
    /// <summary>
    /// Pair of a modifier and a key code with getters only, so it cannot change after construction.
    /// </summary>
    public class EventKey
    {
        public int Modifier { get => m_iModifier; }
        public int Key { get => m_iKey; }
        

        /// <summary>
        /// -1 marks an unset pair; folded it gives -1 * 10000 + -1 = -10001, which matches no table
        /// row.
        /// </summary>
        int m_iModifier = -1;
        int m_iKey = -1;

        public EventKey()
        {

        }

        public EventKey(int iModifier, int iKey)
        {
            m_iModifier = iModifier;
            m_iKey = iKey;

        }
    }

    /// <summary>
    /// Row for MapSimplified: a code already folded as modifier * 10000 + key, plus its display
    /// name; internal, so only this assembly builds rows.
    /// </summary>
    internal class ElementIntKeyMap
    {
        public int ProductKey { get => m_iProductKey; }

        public string ProductKeyName { get => m_strProductKeyName; }



        int m_iProductKey = -1;
        string m_strProductKeyName = "None";

        public ElementIntKeyMap()
        {

        }
        public ElementIntKeyMap(int iProductKey, string strProductKeyName)
        {
            m_iProductKey = iProductKey;
            m_strProductKeyName = strProductKeyName;
        }
    }

    /// <summary>
    /// Row for Mapping: keeps the EventKey reference it is given rather than a copy, so
    /// Mapping.FindKey can hand back the very FPKEY_ instance.
    /// </summary>
    public class ElementKeyMap
    {
        public EventKey ProductKey { get => m_ekProductKey; }

        public string ProductKeyName { get => m_strProductKeyName; }



        EventKey m_ekProductKey = new EventKey();
        string m_strProductKeyName = "None";

        public ElementKeyMap()
        {

        }

        public ElementKeyMap(EventKey ekProductKey, string strProductKeyName)
        {
            m_ekProductKey = ekProductKey;
            m_strProductKeyName = strProductKeyName;
        }
    }

    /// <summary>
    /// Lookup over int codes, where each FPKEY_ value is a folded pair, e.g. FPKEY_BUTTON_TRIGGER
    /// 20038 is modifier 2, key 38, and FPKEY_BUTTON_ARROW_LEFT 23 is modifier 0, key 23.
    /// </summary>
    public class MapSimplified
    {
        /// <summary>
        /// Shared by all callers and filled only by Init; maps a boxed int code to its row.
        /// </summary>
        static System.Collections.Hashtable hashTbl = new System.Collections.Hashtable();

        /// <summary>
        /// Returned by FindKey on a miss; no FPKEY_ value is negative, so it never equals a hit.
        /// </summary>
        static public int ERROR_NOT_FOUND = -1;

        /// <summary>
        /// These are mutable static fields, not constants; KeyCollection reads their values once
        /// when the type initializes, so reassigning one later changes neither the table nor
        /// FindKey results.
        /// </summary>
        static public int FPKEY_BUTTON_TRIGGER = 20038;

        static public int FPKEY_BUTTON_HOME = 20041;

        static public int FPKEY_BUTTON_RUN = 20039;

        static public int FPKEY_KNOB_RIGHT_ROTATE = 20025;

        static public int FPKEY_KNOB_LEFT_ROTATE = 20023;

        static public int FPKEY_KNOB_PRESS = 20040;

        static public int FPKEY_BUTTON_ARROW_LEFT = 23;

        static public int FPKEY_BUTTON_ARROW_RIGHT = 25;

        static public int FPKEY_BUTTON_TOUCH = 20051;

        static public int FPKEY_BUTTON_CUSTOM1 = 40035;

        static public int FPKEY_BUTTON_CUSTOM2 = 40036;

        static public int FPKEY_BUTTON_CUSTOM3 = 40037;

        static public int FPKEY_BUTTON_CUSTOM4 = 40038;

        static public int FPKEY_BUTTON_CUSTOM5 = 40039;

        static public int FPKEY_BUTTON_CUSTOM6 = 40040;

        static public int FPKEY_BUTTON_CUSTOM7 = 40041;

        static public int FPKEY_BUTTON_CUSTOM8 = 40042;

        static public int FPKEY_BUTTON_CUSTOM9 = 40043;

        static public int FPKEY_BUTTON_MU = 20035;

        static public int FPKEY_BUTTON_GN = 20036;

        static public int FPKEY_BUTTON_TP = 20037;

        static public int FPKEY_BUTTON_KM = 20034;

        static public int FPKEY_BUTTON_NUM_0 = 34;
        static public int FPKEY_BUTTON_NUM_1 = 35;
        static public int FPKEY_BUTTON_NUM_2 = 36;
        static public int FPKEY_BUTTON_NUM_3 = 37;
        static public int FPKEY_BUTTON_NUM_4 = 38;
        static public int FPKEY_BUTTON_NUM_5 = 39;
        static public int FPKEY_BUTTON_NUM_6 = 40;
        static public int FPKEY_BUTTON_NUM_7 = 41;
        static public int FPKEY_BUTTON_NUM_8 = 42;
        static public int FPKEY_BUTTON_NUM_9 = 43;

        static public int FPKEY_BUTTON_POINT = 144;

        static public int FPKEY_BUTTON_PLUS_MINUS = 20087;

        static public int FPKEY_BUTTON_CANCEL = 32;
        static public int FPKEY_BUTTON_BKSP = 2;
        static public int FPKEY_BUTTON_ENTER = 6;

        /// <summary>
        /// Must stay below the FPKEY_ fields: static initializers run in textual order, so declared
        /// above them it would read each as 0, and Init would add only the first row before hitting
        /// a duplicate. Names are padded with trailing spaces to one width and are returned as
        /// stored.
        /// </summary>
        static ElementIntKeyMap[] KeyCollection = new ElementIntKeyMap[]
        {
           new ElementIntKeyMap(FPKEY_BUTTON_TRIGGER,          "TRIGGER            "),
           new ElementIntKeyMap(FPKEY_BUTTON_HOME,             "HOME               "),
           new ElementIntKeyMap(FPKEY_BUTTON_RUN,              "RUN                "),
           new ElementIntKeyMap(FPKEY_KNOB_RIGHT_ROTATE,       "KNOB RIGHT ROTATE  "),
           new ElementIntKeyMap(FPKEY_KNOB_LEFT_ROTATE,        "KNOB LEFT ROTATE   "),
           new ElementIntKeyMap(FPKEY_KNOB_PRESS,              "KNOB PRESS         "),
           new ElementIntKeyMap(FPKEY_BUTTON_ARROW_LEFT,       "ARROW LEFT         "),
           new ElementIntKeyMap(FPKEY_BUTTON_ARROW_RIGHT,      "ARROW RIGHT        "),
           new ElementIntKeyMap(FPKEY_BUTTON_TOUCH,            "TOUCH              "),
           new ElementIntKeyMap(FPKEY_BUTTON_CUSTOM1,           "CUSTOM 1           "),
           new ElementIntKeyMap(FPKEY_BUTTON_CUSTOM2,           "CUSTOM 2           "),
           new ElementIntKeyMap(FPKEY_BUTTON_CUSTOM3,           "CUSTOM 3           "),
           new ElementIntKeyMap(FPKEY_BUTTON_CUSTOM4,           "CUSTOM 4           "),
           new ElementIntKeyMap(FPKEY_BUTTON_CUSTOM5,           "CUSTOM 5           "),
           new ElementIntKeyMap(FPKEY_BUTTON_CUSTOM6,            "CUSTOM 6           "),
           new ElementIntKeyMap(FPKEY_BUTTON_CUSTOM7,            "CUSTOM 7           "),
           new ElementIntKeyMap(FPKEY_BUTTON_CUSTOM8,            "CUSTOM 8           "),
           new ElementIntKeyMap(FPKEY_BUTTON_CUSTOM9,            "CUSTOM 9           "),

           new ElementIntKeyMap(FPKEY_BUTTON_NUM_0,            "NUM 0              "),
           new ElementIntKeyMap(FPKEY_BUTTON_NUM_1,            "NUM 1              "),
           new ElementIntKeyMap(FPKEY_BUTTON_NUM_2,            "NUM 2              "),
           new ElementIntKeyMap(FPKEY_BUTTON_NUM_3,            "NUM 3              "),
           new ElementIntKeyMap(FPKEY_BUTTON_NUM_4,            "NUM 4              "),
           new ElementIntKeyMap(FPKEY_BUTTON_NUM_5,            "NUM 5              "),
           new ElementIntKeyMap(FPKEY_BUTTON_NUM_6,            "NUM 6              "),
           new ElementIntKeyMap(FPKEY_BUTTON_NUM_7,            "NUM 7              "),
           new ElementIntKeyMap(FPKEY_BUTTON_NUM_8,            "NUM 8              "),
           new ElementIntKeyMap(FPKEY_BUTTON_NUM_9,            "NUM 9              "),
           new ElementIntKeyMap(FPKEY_BUTTON_POINT,             "POINT              "),
           new ElementIntKeyMap(FPKEY_BUTTON_PLUS_MINUS,     "PLUS MINUS         "),
           new ElementIntKeyMap(FPKEY_BUTTON_KM,               "K / M              "),
           new ElementIntKeyMap(FPKEY_BUTTON_MU,              "M / U              "),
           new ElementIntKeyMap(FPKEY_BUTTON_GN,               "G / N              "),
           new ElementIntKeyMap(FPKEY_BUTTON_TP,              "T / P              "),

           new ElementIntKeyMap(FPKEY_BUTTON_CANCEL,        "CANCEL             "),
           new ElementIntKeyMap(FPKEY_BUTTON_BKSP,              "BKSP               "),
           new ElementIntKeyMap(FPKEY_BUTTON_ENTER,            "ENTER              "),
        };

        /// <summary>
        /// Adds each row under its code. Hashtable.Add throws on a duplicate key, so a second call
        /// fails on the first row and changes nothing; a duplicate inside KeyCollection would end
        /// the loop there, leaving later rows out with only a console line to show it.
        /// </summary>
        static public void Init()
        {
            try
            {
                foreach (ElementIntKeyMap elementKeyMap in KeyCollection)
                {
                    // The key is boxed as an int, so lookups must also pass an int; a boxed long
                    // of the same value does not match.
                    hashTbl.Add(elementKeyMap.ProductKey, elementKeyMap);
                }
            }
            catch
            {
                System.Console.WriteLine("ElementKeyMap already exist");
            }
        }

        /// <summary>
        /// Folds the pair and returns the stored code, which always equals the folded value, so a
        /// hit returns modifier * 10000 + key. Example: FindKey(2, 25) gives 20025, a row, and
        /// returns FPKEY_KNOB_RIGHT_ROTATE; FindKey(1, 25) gives 10025, no row, and returns -1.
        /// Pairs stay distinct only while key is within 0..9999: (1, 10000) and (2, 0) both give
        /// 20000.
        /// </summary>
        static public int FindKey(int iModifier, int iKey)
        {
            int retVal = ERROR_NOT_FOUND;

            if (hashTbl.Contains(iModifier * 10000 + iKey))
            {
                retVal = ((ElementIntKeyMap)hashTbl[iModifier * 10000 + iKey]).ProductKey;
            }

            return retVal;
        }
      

        /// <summary>
        /// Uses the same fold as FindKey; returns the padded name on a hit and an empty string on a
        /// miss or before Init.
        /// </summary>
        static public string GetFpKeyName(int iModifier, int iKey)
        {
            string retVal = "";

            if (hashTbl.Contains(iModifier * 10000 + iKey))
            {
                retVal = ((ElementIntKeyMap)hashTbl[iModifier * 10000 + iKey]).ProductKeyName;
            }

            return retVal;
        }
    }

    /// <summary>
    /// Same lookup as MapSimplified but over EventKey pairs, folded on insert and on lookup. Its
    /// codes are set independently: CANCEL here is (0, 1), folding to 1, where MapSimplified uses
    /// 32, and ARROW LEFT is (4, 23), folding to 40023 rather than 23.
    /// </summary>
    public class Mapping
    {
        static System.Collections.Hashtable hashTbl = new System.Collections.Hashtable();

        /// <summary>
        /// Shared not-found result of -1, -1; FindKey returns this instance on a miss, so callers
        /// can compare by reference. Being a public mutable field, reassigning it changes what
        /// later misses return.
        /// </summary>
        static public EventKey ERROR_NOT_FOUND = new EventKey();

        
        //#iModifier 0, #iKey 113

        static public EventKey FPKEY_BUTTON_TRIGGER = new EventKey(0, 113);
        //#iModifier 0, #iKey 22
        static public EventKey FPKEY_BUTTON_HOME = new EventKey(0, 22);

        //#iModifier 0, #iKey 112
        static public EventKey FPKEY_BUTTON_RUN = new EventKey(0, 112);

        //#iModifier 2, #iKey 25
        static public EventKey FPKEY_KNOB_RIGHT_ROTATE = new EventKey(2, 25);

        //#iModifier 2, #iKey 23
        static public EventKey FPKEY_KNOB_LEFT_ROTATE = new EventKey(2, 23);

        //#iModifier 0, #iKey 102
        static public EventKey FPKEY_KNOB_PRESS = new EventKey(0, 102);

        //#iModifier 4, #iKey 23
        static public EventKey FPKEY_BUTTON_ARROW_LEFT = new EventKey(4, 23);

        //#iModifier 4, #iKey 25
        static public EventKey FPKEY_BUTTON_ARROW_RIGHT = new EventKey(4, 25);

        //#iModifier 2, #iKey 51
        static public EventKey FPKEY_BUTTON_TOUCH = new EventKey(2, 51);

        //#iModifier 0, #iKey 103
        static public EventKey FPKEY_BUTTON_CUSTOM1 = new EventKey(0, 103);

        //#iModifier 0, #iKey 104
        static public EventKey FPKEY_BUTTON_CUSTOM2 = new EventKey(0, 104);

        //#iModifier 0, #iKey 105
        static public EventKey FPKEY_BUTTON_CUSTOM3 = new EventKey(0, 105);

        //#iModifier 0, #iKey 106
        static public EventKey FPKEY_BUTTON_CUSTOM4 = new EventKey(0, 106);

        //#iModifier 0, #iKey 107
        static public EventKey FPKEY_BUTTON_CUSTOM5 = new EventKey(0, 107);

        //#iModifier 0, #iKey 108
        static public EventKey FPKEY_BUTTON_CUSTOM6 = new EventKey(0, 108);

        //#iModifier 0, #iKey 109
        static public EventKey FPKEY_BUTTON_CUSTOM7 = new EventKey(0, 109);

        //#iModifier 0, #iKey 110
        static public EventKey FPKEY_BUTTON_CUSTOM8 = new EventKey(0, 110);

        //#iModifier 0, #iKey 111
        static public EventKey FPKEY_BUTTON_CUSTOM9 = new EventKey(0, 111);

        //#iModifier 0, #iKey 34
        static public EventKey FPKEY_BUTTON_NUM_0 = new EventKey(0, 34);

        //#iModifier 0, #iKey 35
        static public EventKey FPKEY_BUTTON_NUM_1 = new EventKey(0, 35);

        //#iModifier 0, #iKey 36
        static public EventKey FPKEY_BUTTON_NUM_2 = new EventKey(0, 36);

        //#iModifier 0, #iKey 37
        static public EventKey FPKEY_BUTTON_NUM_3 = new EventKey(0, 37);

        //#iModifier 0, #iKey 38
        static public EventKey FPKEY_BUTTON_NUM_4 = new EventKey(0, 38);

        //#iModifier 0, #iKey 39
        static public EventKey FPKEY_BUTTON_NUM_5 = new EventKey(0, 39);

        //#iModifier 0, #iKey 40
        static public EventKey FPKEY_BUTTON_NUM_6 = new EventKey(0, 40);

        //#iModifier 0, #iKey 41
        static public EventKey FPKEY_BUTTON_NUM_7 = new EventKey(0, 41);

        //#iModifier 0, #iKey 42
        static public EventKey FPKEY_BUTTON_NUM_8 = new EventKey(0, 42);

        //#iModifier 0, #iKey 43
        static public EventKey FPKEY_BUTTON_NUM_9 = new EventKey(0, 43);

        //#iModifier 0, #iKey 144
        static public EventKey FPKEY_BUTTON_POINT = new EventKey(0, 144);

        //#iModifier 2, #iKey 143
        static public EventKey FPKEY_BUTTON_PLUS_MINUS = new EventKey(2, 143);

        //#iModifier 2, #iKey 34
        static public EventKey FPKEY_BUTTON_KM = new EventKey(2, 34);

        //#iModifier 2, #iKey 35
        static public EventKey FPKEY_BUTTON_MU = new EventKey(2, 35);

        //#iModifier 2, #iKey 36
        static public EventKey FPKEY_BUTTON_GN = new EventKey(2, 36);

        //#iModifier 2, #iKey 37
        static public EventKey FPKEY_BUTTON_TP = new EventKey(2, 37);

        /// <summary>
        /// These fold to 1, 2 and 6; BKSP and ENTER match MapSimplified's codes, CANCEL does not.
        /// </summary>
        static public EventKey FPKEY_BUTTON_CANCEL = new EventKey(0, 1);
        static public EventKey FPKEY_BUTTON_BKSP = new EventKey(0, 2);
        static public EventKey FPKEY_BUTTON_ENTER = new EventKey(0, 6);

        /// <summary>
        /// Holds the same EventKey instances as the FPKEY_ fields and must stay below them:
        /// declared above, it would read those fields while still null, and Init would throw on the
        /// first row.
        /// </summary>
        static ElementKeyMap[] KeyCollection = new ElementKeyMap[]
        {
           new ElementKeyMap(FPKEY_BUTTON_TRIGGER,          "TRIGGER            "),
           new ElementKeyMap(FPKEY_BUTTON_HOME,             "HOME               "),
           new ElementKeyMap(FPKEY_BUTTON_RUN,              "RUN                "),
           new ElementKeyMap(FPKEY_KNOB_RIGHT_ROTATE,       "KNOB RIGHT ROTATE  "),
           new ElementKeyMap(FPKEY_KNOB_LEFT_ROTATE,        "KNOB LEFT ROTATE   "),
           new ElementKeyMap(FPKEY_KNOB_PRESS,              "KNOB PRESS         "),
           new ElementKeyMap(FPKEY_BUTTON_ARROW_LEFT,       "ARROW LEFT         "),
           new ElementKeyMap(FPKEY_BUTTON_ARROW_RIGHT,      "ARROW RIGHT        "),
           new ElementKeyMap(FPKEY_BUTTON_TOUCH,            "TOUCH              "),
           new ElementKeyMap(FPKEY_BUTTON_CUSTOM1,           "CUSTOM 1           "),
           new ElementKeyMap(FPKEY_BUTTON_CUSTOM2,           "CUSTOM 2           "),
           new ElementKeyMap(FPKEY_BUTTON_CUSTOM3,           "CUSTOM 3           "),
           new ElementKeyMap(FPKEY_BUTTON_CUSTOM4,           "CUSTOM 4           "),
           new ElementKeyMap(FPKEY_BUTTON_CUSTOM5,           "CUSTOM 5           "),
           new ElementKeyMap(FPKEY_BUTTON_CUSTOM6,            "CUSTOM 6           "),
           new ElementKeyMap(FPKEY_BUTTON_CUSTOM7,            "CUSTOM 7           "),
           new ElementKeyMap(FPKEY_BUTTON_CUSTOM8,            "CUSTOM 8           "),
           new ElementKeyMap(FPKEY_BUTTON_CUSTOM9,            "CUSTOM 9           "),

           new ElementKeyMap(FPKEY_BUTTON_NUM_0,            "NUM 0              "),
           new ElementKeyMap(FPKEY_BUTTON_NUM_1,            "NUM 1              "),
           new ElementKeyMap(FPKEY_BUTTON_NUM_2,            "NUM 2              "),
           new ElementKeyMap(FPKEY_BUTTON_NUM_3,            "NUM 3              "),
           new ElementKeyMap(FPKEY_BUTTON_NUM_4,            "NUM 4              "),
           new ElementKeyMap(FPKEY_BUTTON_NUM_5,            "NUM 5              "),
           new ElementKeyMap(FPKEY_BUTTON_NUM_6,            "NUM 6              "),
           new ElementKeyMap(FPKEY_BUTTON_NUM_7,            "NUM 7              "),
           new ElementKeyMap(FPKEY_BUTTON_NUM_8,            "NUM 8              "),
           new ElementKeyMap(FPKEY_BUTTON_NUM_9,            "NUM 9              "),
           new ElementKeyMap(FPKEY_BUTTON_POINT,             "POINT              "),
           new ElementKeyMap(FPKEY_BUTTON_PLUS_MINUS,     "PLUS MINUS         "),
           new ElementKeyMap(FPKEY_BUTTON_KM,               "K / M              "),
           new ElementKeyMap(FPKEY_BUTTON_MU,              "M / U              "),
           new ElementKeyMap(FPKEY_BUTTON_GN,               "G / N              "),
           new ElementKeyMap(FPKEY_BUTTON_TP,              "T / P              "),

           new ElementKeyMap(FPKEY_BUTTON_CANCEL,        "CANCEL             "),
           new ElementKeyMap(FPKEY_BUTTON_BKSP,              "BKSP               "),
           new ElementKeyMap(FPKEY_BUTTON_ENTER,            "ENTER              "),
        };

        /// <summary>
        /// Folds each row's pair before adding it. The bare catch takes every exception, including
        /// a NullReferenceException from a null ProductKey, and reports each with the same
        /// duplicate message; rows after the failing one are not added, and a second call leaves
        /// the table as it was.
        /// </summary>
        static public void Init()
        {
            try
            {
                foreach (ElementKeyMap elementKeyMap in KeyCollection)
                {
                    hashTbl.Add(elementKeyMap.ProductKey.Modifier * 10000 + elementKeyMap.ProductKey.Key, elementKeyMap);
                }
            }
            catch
            {
                System.Console.WriteLine("ElementKeyMap already exist");
            }
        }

        /// <summary>
        /// Matches by value, not reference: any EventKey with the same pair hits. On a hit it
        /// returns the stored FPKEY_ instance, e.g. new EventKey(0, 22) folds to 22 and returns
        /// FPKEY_BUTTON_HOME itself; a miss returns ERROR_NOT_FOUND. A null argument throws
        /// NullReferenceException when Modifier is read.
        /// </summary>
        static public EventKey FindKey(EventKey KeyValue)
        {
            EventKey retVal = ERROR_NOT_FOUND;

            if (hashTbl.Contains(KeyValue.Modifier * 10000 + KeyValue.Key))
            {
                retVal = ((ElementKeyMap)hashTbl[KeyValue.Modifier * 10000 + KeyValue.Key]).ProductKey;
            }

            return retVal;
        }

        /// <summary>
        /// Uses the same fold as FindKey; e.g. (2, 143) folds to 20143 and returns "PLUS MINUS"
        /// with its trailing padding, while a miss or a call before Init returns an empty string.
        /// </summary>
        static public string GetFpKeyName(EventKey KeyValue)
        {
            string retVal = "";

            if (hashTbl.Contains(KeyValue.Modifier * 10000 + KeyValue.Key))
            {
                retVal = ((ElementKeyMap)hashTbl[KeyValue.Modifier * 10000 + KeyValue.Key]).ProductKeyName;
            }

            return retVal;
        }
    }

    public enum RETURN_CODE_E
    {
        RETURN_NOT_OK = -1,
        RETURN_OK = 0,
    }

    /// <summary>
    /// ON values are single bits 1, 2 and 4, and LEDS_ON is their union 7. Each OFF value is 255
    /// minus its ON bit, e.g. 254 = 255 - 1, so as a byte it is that bit's complement: ANDing a
    /// byte with it clears only that bit.
    /// </summary>
    public enum LED_SET_ENUM : int
    {
        LED_BLUE_ON = 1,
        LED_GREEN_ON = 2,
        LED_RED_ON = 4,
        LED_BLUE_OFF = 254,
        LED_GREEN_OFF = 253,
        LED_RED_OFF = 251,
        LEDS_ON = 7,
        LEDS_OFF = 0
    }
}
