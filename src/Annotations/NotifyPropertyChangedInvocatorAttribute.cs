using System;

namespace VideoSegmentPlayer.Annotations
{
  /// <summary>
  ///   Indicates that the marked method raises PropertyChanged for the property named by its
  ///   argument
  /// </summary>
  [AttributeUsage(AttributeTargets.Method)]
  public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute
  {
  }
}
