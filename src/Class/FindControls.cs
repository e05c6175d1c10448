using System.Windows;

namespace TomAndJerryGame.Class
{
    /// <summary>
    /// Finds controls by name under a window
    /// </summary>
    internal static class FindControls
    {
        /// <summary>
        /// Finds the element of type T named name anywhere under parent, including elements
        /// added at run time; null when there is none.
        /// </summary>
        public static T FindChild<T>(DependencyObject parent, string name) where T : DependencyObject
        {
            return LogicalTreeHelper.FindLogicalNode(parent, name) as T;
        }
    }
}
