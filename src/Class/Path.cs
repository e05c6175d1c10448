namespace TomAndJerryGame.Class
{
    /// <summary>
    /// One move from a spot: a single step to First, or a move through First to Second.
    /// </summary>
    internal class Path
    {
        public Path(int first, int? second = null)
        {
            First = first;
            Second = second;
        }

        /// <summary>
        /// The neighbouring spot
        /// </summary>
        public int First { get; private set; }

        /// <summary>
        /// The spot beyond First on the same line, if there is one
        /// </summary>
        public int? Second { get; private set; }
    }
}
