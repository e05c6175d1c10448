/*
 * Fills a shared static table, once, mapping point numbers 1 to 23 to lists of Path values, each
 * Path built from one or two point numbers. The static constructor creates the empty dictionary,
 * and Initialize adds every entry, so callers must run Initialize before reading Items or they
 * find it empty.
 */
using System.Collections.Generic;

namespace TomAndJerryGame.Class
{
    internal static class Map
    {
        /// <summary>
        /// Readonly only blocks replacing the dictionary; any caller can still add or remove
        /// entries.
        /// </summary>
        public static readonly Dictionary<int, List<Path>> Items;

        /// <summary>
        /// Creating the empty dictionary here lets Initialize test Count before anything has been
        /// added.
        /// </summary>
        static Map()
            => Items = new Dictionary<int, List<Path>>();

        public static void Initialize()
        {
            // Repeat calls return here; without this, Dictionary.Add would throw ArgumentException
            // on the already present key 1.
            if (Items.Count > 0)
                return;

            Items.Add(1, new List<Path> { new Path(3, 9),new Path(4, 10),new Path(5,11),new Path(6, 12) });

            Items.Add(2, new List<Path> { new Path(3, 4), new Path(8, 14) });
            // Links appear from both ends: key 3 lists 1, 2, 9 and 4 first, and keys 1, 2, 9 and 4
            // each list a Path starting at 3.
            Items.Add(3, new List<Path> { new Path(1), new Path(2), new Path(9, 15), new Path(4, 5) });
            Items.Add(4, new List<Path> { new Path(3, 2), new Path(1), new Path(5, 6), new Path(10, 16) });
            Items.Add(5, new List<Path> { new Path(1), new Path(4, 3), new Path(11, 17), new Path(6, 7) });
            Items.Add(6, new List<Path> { new Path(7), new Path(12, 18), new Path(5, 4), new Path(1) });
            Items.Add(7, new List<Path> { new Path(6, 5), new Path(13, 19) });
            Items.Add(8, new List<Path> { new Path(2), new Path(9, 10), new Path(14) });
            Items.Add(9, new List<Path> { new Path(3, 1), new Path(10, 11), new Path(15, 20), new Path(8) });
            Items.Add(10, new List<Path> { new Path(4, 1), new Path(11, 12), new Path(16, 21), new Path(9, 8) });
            Items.Add(11, new List<Path> { new Path(5, 1), new Path(12, 13), new Path(17, 22), new Path(10, 9) });
            Items.Add(12, new List<Path> { new Path(6, 1), new Path(13), new Path(18, 23), new Path(11, 10) });
            Items.Add(13, new List<Path> { new Path(7), new Path(12, 11), new Path(19) });
            Items.Add(14, new List<Path> { new Path(8, 2), new Path(15, 16) });
            Items.Add(15, new List<Path> { new Path(9, 3), new Path(16, 17), new Path(20), new Path(14) });
            Items.Add(16, new List<Path> { new Path(10, 4), new Path(17, 18), new Path(21), new Path(15, 14) });
            Items.Add(17, new List<Path> { new Path(11, 5), new Path(18, 19), new Path(22), new Path(16, 15) });
            Items.Add(18, new List<Path> { new Path(12, 6), new Path(19), new Path(23), new Path(17, 16) });
            Items.Add(19, new List<Path> { new Path(13, 7), new Path(18, 17) });
            Items.Add(20, new List<Path> { new Path(15, 9), new Path(21, 22) });
            Items.Add(21, new List<Path> { new Path(16, 10), new Path(22, 23), new Path(20) });
            Items.Add(22, new List<Path> { new Path(17, 11), new Path(23), new Path(21, 20) });
            // Keys run 1 to 23 without gaps, each listing two to four Paths; indexing Items with
            // any other number throws KeyNotFoundException.
            Items.Add(23, new List<Path> { new Path(18, 12), new Path(22, 21) });

        }

    }
}
