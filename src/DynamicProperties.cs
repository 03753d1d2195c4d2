/*
 * Keeps app-wide display settings as dependency properties on one shared instance, so bindings to
 * them see changes. Window opacity starts at 0.8, topmost at true and video rotation at 0.
 */
using System.Windows;

namespace VideoSegmentPlayer
{
    public class DynamicProperties : DependencyObject
    {
        public static readonly DependencyProperty WindowOpacityProperty;

        public static readonly DependencyProperty IsTopMostProperty;

        public static readonly DependencyProperty VideoRotationProperty;

        /// <summary>
        /// This single shared object is created in the static constructor, and its setter is
        /// private, so callers cannot replace it.
        /// </summary>
        public static DynamicProperties Instance { get; private set; }

        static DynamicProperties()
        {
            WindowOpacityProperty = DependencyProperty.Register("WindowOpacity", typeof(double), typeof(DynamicProperties), new UIPropertyMetadata(0.8));
            IsTopMostProperty = DependencyProperty.Register("IsTopMost", typeof(bool), typeof(DynamicProperties), new UIPropertyMetadata(true));
            VideoRotationProperty = DependencyProperty.Register("VideoRotation", typeof(double), typeof(DynamicProperties), new UIPropertyMetadata(0.0));

            Instance = new DynamicProperties();
        }

        public double WindowOpacity
        {
            // Values live in the dependency property store, so reading gives the registered
            // default of 0.8 until something sets a value.
            get { return (double)GetValue(WindowOpacityProperty); }
            set { SetValue(WindowOpacityProperty, value); }
        }

        public bool IsTopMost
        {
            get { return (bool)GetValue(IsTopMostProperty); }
            set { SetValue(IsTopMostProperty, value); }
        }
    }
}
