using System;

namespace VideoSegmentPlayer.Annotations
{
  /// <summary>
  /// Bit flags that can be combined. Default is 1|2|4 = 7.
  /// </summary>
  [Flags]
  public enum ImplicitUseKindFlags {

    /// <summary>
    ///   Only entity marked with attribute considered used
    ///   Value = <see cref="Access" />|<see cref="Assign" />|<see cref="InstantiatedWithFixedConstructorSignature" />
    /// </summary>
    Default = Access | Assign | InstantiatedWithFixedConstructorSignature ,

    /// <summary>
    ///   Indicates implicit access to the target (reading/calling/etc.)
    /// </summary>
    Access = 1,

    /// <summary>
    ///   Indicates implicit assignment to the target (write value etc.) 
    ///   There is no difference between <see cref="Access" /> and <see cref="Assign" /> locally, however sometimes useful
    ///   for external analysis 
    /// </summary>
    Assign = 2 ,

    /// <summary>
    ///   Indicates implicit instantiation of a type with fixed constructor signature (i.e. attribute instances)
    /// </summary>
    InstantiatedWithFixedConstructorSignature = 4 ,

    /// <summary>
    ///   Indicates implicit instantiation of a type
    /// </summary>
    InstantiatedNoFixedConstructorSignature = 8
  }
}
