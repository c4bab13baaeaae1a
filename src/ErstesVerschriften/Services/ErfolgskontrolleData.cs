/*
 * Holds eight fixed lookup tables, one for each chapter number from 1 to 8, and answers lookups
 * into them. Each table maps a 1-based position to a two-element list of integers.
 * GetErfolgskontrolleIteration picks the table by chapter and the entry by position, and returns
 * null when either one is out of range. Field initializers fill the tables once and this class
 * never changes them, so the result depends only on the two arguments.
 */
using System.Collections.Generic;

namespace ErstesVerschriften.Services
{
    /// <summary>
    /// The tables differ in size. Chapters 1 to 4 have 8 entries, chapter 5 has 10, chapters 6 and
    /// 7 have 15, and chapter 8 has 25, so the highest valid position depends on the chapter.
    /// </summary>
    public class ErfolgskontrolleData : IErfolgskontrolleData
    {
        /// <summary>
        /// In chapters 1 to 4 the first number of every pair equals its key; for example, key 5
        /// maps to {5, 3}. From chapter 5 on this no longer holds.
        /// </summary>
        Dictionary<int, List<int>> Kapitel1 = new Dictionary<int, List<int>>()
        {
            { 1, new List<int>{ 1, 3 }},
            { 2, new List<int>{ 2, 2 }},
            { 3, new List<int>{ 3, 3 }},
            { 4, new List<int>{ 4, 4 }},
            { 5, new List<int>{ 5, 3 }},
            { 6, new List<int>{ 6, 4 }},
            { 7, new List<int>{ 7, 4 }},
            { 8, new List<int>{ 8, 2 }}
        };

        Dictionary<int, List<int>> Kapitel2 = new Dictionary<int, List<int>>()
        {
            { 1, new List<int>{ 1, 2 }},
            { 2, new List<int>{ 2, 4 }},
            { 3, new List<int>{ 3, 3 }},
            { 4, new List<int>{ 4, 4 }},
            { 5, new List<int>{ 5, 3 }},
            { 6, new List<int>{ 6, 5 }},
            { 7, new List<int>{ 7, 4 }},
            { 8, new List<int>{ 8, 1 }}
        };

        Dictionary<int, List<int>> Kapitel3 = new Dictionary<int, List<int>>()
        {
            { 1, new List<int>{ 1, 2 }},
            { 2, new List<int>{ 2, 1 }},
            { 3, new List<int>{ 3, 3 }},
            { 4, new List<int>{ 4, 3 }},
            { 5, new List<int>{ 5, 2 }},
            { 6, new List<int>{ 6, 7 }},
            { 7, new List<int>{ 7, 9 }},
            { 8, new List<int>{ 8, 8 }}
        };

        Dictionary<int, List<int>> Kapitel4 = new Dictionary<int, List<int>>()
        {
            { 1, new List<int>{ 1, 3 }},
            { 2, new List<int>{ 2, 3 }},
            { 3, new List<int>{ 3, 2 }},
            { 4, new List<int>{ 4, 4 }},
            { 5, new List<int>{ 5, 1 }},
            { 6, new List<int>{ 6, 5 }},
            { 7, new List<int>{ 7, 10 }},
            { 8, new List<int>{ 8, 4 }}
        };

        /// <summary>
        /// Here the first numbers repeat and lag behind the keys: keys 2 and 3 both start with 2. A
        /// key therefore cannot be turned into its first number by arithmetic, and the table has to
        /// be looked up.
        /// </summary>
        Dictionary<int, List<int>> Kapitel5 = new Dictionary<int, List<int>>()
        {
            { 1, new List<int>{ 1, 9 }},
            { 2, new List<int>{ 2, 6 }},
            { 3, new List<int>{ 2, 9 }},
            { 4, new List<int>{ 3, 6 }},
            { 5, new List<int>{ 3, 7 }},
            { 6, new List<int>{ 4, 4 }},
            { 7, new List<int>{ 5, 9 }},
            { 8, new List<int>{ 6, 10 }},
            { 9, new List<int>{ 7, 7}},
            { 10, new List<int>{ 8, 6 }}
        };

        Dictionary<int, List<int>> Kapitel6 = new Dictionary<int, List<int>>()
        {
            { 1, new List<int>{ 1, 3 }},
            { 2, new List<int>{ 1, 8 }},
            { 3, new List<int>{ 2, 6 }},
            { 4, new List<int>{ 2, 1 }},
            { 5, new List<int>{ 3, 3 }},
            { 6, new List<int>{ 3, 4 }},
            { 7, new List<int>{ 4, 8 }},
            { 8, new List<int>{ 4, 1 }},
            { 9, new List<int>{ 5, 3 }},
            { 10, new List<int>{ 5, 9 }},
            { 11, new List<int>{ 6, 4 }},
            { 12, new List<int>{ 6, 10 }},
            { 13, new List<int>{ 7, 8 }},
            { 14, new List<int>{ 8, 6 }},
            { 15, new List<int>{ 8, 2 }},
        };

        /// <summary>
        /// Keys 10 and 11 start with 7 before keys 12 and 13 start with 6, so the first numbers are
        /// not sorted by key.
        /// </summary>
        Dictionary<int, List<int>> Kapitel7 = new Dictionary<int, List<int>>()
        {
            { 1, new List<int>{ 1, 3 }},
            { 2, new List<int>{ 1, 7 }},
            { 3, new List<int>{ 2, 4 }},
            { 4, new List<int>{ 2, 3 }},
            { 5, new List<int>{ 3, 6 }},
            { 6, new List<int>{ 3, 8 }},
            { 7, new List<int>{ 4, 3 }},
            { 8, new List<int>{ 4, 6 }},
            { 9, new List<int>{ 5, 7 }},
            { 10, new List<int>{ 7, 4 }},
            { 11, new List<int>{ 7, 10 }},
            { 12, new List<int>{ 6, 5 }},
            { 13, new List<int>{ 6, 10 }},
            { 14, new List<int>{ 8, 6 }},
            { 15, new List<int>{ 8, 10 }},
        };

        /// <summary>
        /// After key 18, keys 19 to 21 go back to first numbers 3, 1 and 7, and first number 8
        /// appears only at keys 22 to 25. Callers must not assume the first numbers follow key
        /// order.
        /// </summary>
        Dictionary<int, List<int>> Kapitel8 = new Dictionary<int, List<int>>()
        {
            { 1, new List<int>{ 1, 3 }},
            { 2, new List<int>{ 1, 5 }},
            { 3, new List<int>{ 1, 8 }},
            { 4, new List<int>{ 3, 6 }},
            { 5, new List<int>{ 3, 3 }},
            { 6, new List<int>{ 2, 4 }},
            { 7, new List<int>{ 2, 8 }},
            { 8, new List<int>{ 4, 6 }},
            { 9, new List<int>{ 4, 9 }},
            { 10, new List<int>{ 4, 4 }},
            { 11, new List<int>{ 5, 3 }},
            { 12, new List<int>{ 5, 7 }},
            { 13, new List<int>{ 5, 8 }},
            { 14, new List<int>{ 6, 8 }},
            { 15, new List<int>{ 6, 9 }},
            { 16, new List<int>{ 6, 10 }},
            { 17, new List<int>{ 7, 7 }},
            { 18, new List<int>{ 7, 8 }},
            { 19, new List<int>{ 3, 10 }},
            { 20, new List<int>{ 1, 9 }},
            { 21, new List<int>{ 7, 9 }},
            { 22, new List<int>{ 8, 1 }},
            { 23, new List<int>{ 8, 2 }},
            { 24, new List<int>{ 8, 3 }},
            { 25, new List<int>{ 8, 10 }},
        };

        /// <summary>
        /// Each arm uses TryGetValue, so a missing position yields null rather than a
        /// KeyNotFoundException. An unknown chapter such as 0, 9 or a negative number falls to the
        /// discard arm and also yields null, so callers must check for null. The returned list is
        /// the instance stored in the table, not a copy, so a caller that changes it changes what
        /// later calls with the same arguments return. Example: chapter 3, position 7 gives {7, 9},
        /// while chapter 3, position 9 gives null.
        /// </summary>
        public List<int> GetErfolgskontrolleIteration(int chapter, int currentArray) => chapter switch
        {
            1 => Kapitel1.TryGetValue(currentArray, out List<int> status1) ? status1 : null,
            2 => Kapitel2.TryGetValue(currentArray, out List<int> status2) ? status2 : null,
            3 => Kapitel3.TryGetValue(currentArray, out List<int> status3) ? status3 : null,
            4 => Kapitel4.TryGetValue(currentArray, out List<int> status4) ? status4 : null,
            5 => Kapitel5.TryGetValue(currentArray, out List<int> status5) ? status5 : null,
            6 => Kapitel6.TryGetValue(currentArray, out List<int> status6) ? status6 : null,
            7 => Kapitel7.TryGetValue(currentArray, out List<int> status7) ? status7 : null,
            8 => Kapitel8.TryGetValue(currentArray, out List<int> status8) ? status8 : null,
            _ => null
        };
    }
}
