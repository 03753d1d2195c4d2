/*
 * Flags for whether an implicit-use mark covers the target, its members, or both.
 */
using System;

namespace VideoSegmentPlayer.Annotations
{
  [Flags]
  public enum ImplicitUseTargetFlags
  {
    Default = Itself,
    Itself = 1,
    Members = 2 ,
    WithMembers = Itself | Members
  }
}
