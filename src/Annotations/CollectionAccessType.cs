using System;

namespace VideoSegmentPlayer.Annotations
{
  /// <summary>
  ///   Specify how the parameter was used when calling the method
  /// </summary>
  [Flags]
  public enum CollectionAccessType
  {
    /// <summary>
    ///   No action for the collection or its elements
    /// </summary>
    None = 0,

    /// <summary>
    ///   Just read the collection itself
    /// </summary>
    Read = 1,

    /// <summary>
    ///   Inserts/deletes the elements directly, could also update property values if the element
    ///   is a value type
    /// </summary>
    ModifyExistingContent = 2,

    /// <summary>
    ///   Inserts/deletes the elements directly, every kind of actions could be performed on
    ///   the collection itself or its elements
    /// </summary>
    UpdatedContent = ModifyExistingContent | 4
  }
}
