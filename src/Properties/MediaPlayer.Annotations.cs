/*
 * Condition and flag enums for code-analysis annotations, with the same names as those in the
 * Annotations namespace. Flag values combine bitwise: UpdatedContent is 2|4 = 6, and
 * ImplicitUseKindFlags.Default is 1|2|4 = 7.
 */
using System;
// ReSharper disable InconsistentNaming

namespace VideoSegmentPlayer.Properties
{
  public enum AssertionConditionType
  {
    IS_TRUE = 0,
    IS_FALSE = 1,
    IS_NULL = 2,
    IS_NOT_NULL = 3
  }

  [Flags]
  public enum CollectionAccessType
  {
    None = 0,
    Read = 1,
    ModifyExistingContent = 2,
    UpdatedContent = ModifyExistingContent | 4
  }

  [Flags]
  public enum ImplicitUseKindFlags
  {
    Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
    Access = 1,
    Assign = 2,
    InstantiatedWithFixedConstructorSignature = 4,
    InstantiatedNoFixedConstructorSignature = 8
  }
}
