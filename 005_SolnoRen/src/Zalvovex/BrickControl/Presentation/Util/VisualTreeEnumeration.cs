/*
 * Extension methods that lazily walk the WPF visual tree: downward through children in depth-first
 * order, or upward through parents. Nothing is read until the result is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
namespace Zalvovex.BrickControl.Presentation.Util
{
    public static class VisualTreeEnumeration
    {
        /// <summary>
        /// Pre-order walk in which each child is yielded before its own children. A depth of 0
        /// yields only direct children, and a depth of 1 adds grandchildren.
        /// </summary>
        public static IEnumerable<DependencyObject>
                   Descendents(this DependencyObject root, int depth)
        {
            int count = VisualTreeHelper.GetChildrenCount(root);
            for (int i = 0; i < count; ++i)
            {
                DependencyObject child = VisualTreeHelper.GetChild(root, i);
                yield return child;

                if (depth > 0)
                    foreach (DependencyObject childOfChild in
                                          Descendents(child, depth - 1))
                        yield return childOfChild;
            }
        }

        public static IEnumerable<DependencyObject>
                            Descendents(this DependencyObject root)
        {
            // Int32.MaxValue means there is no practical depth limit, and depth only decreases, so
            // it cannot overflow.
            return Descendents(root, Int32.MaxValue);
        }

        public static IEnumerable<DependencyObject>
                                    Ancestors(this DependencyObject root)
        {
            // The root itself is never yielded; the walk starts at its parent and stops at the
            // first null parent.
            DependencyObject parent = VisualTreeHelper.GetParent(root);

            while (parent != null)
            {
                yield return parent;
                parent = VisualTreeHelper.GetParent(parent);
            }
            yield break;
        }
    }
}
