/*
 * GA suggestion kinds with fixed values; the second group are aliases that share the first group's
 * numbers.
 */
namespace BrameVel.WinFormGui.Forms {
    public enum GASuggEnum {
        Unknown = 0,
        MissingCode = 1,
        RepeatedCode = 2,
        MultipleCode = 3,
        SynchScript = 4,
        CustomVars = 5,
        UrchinCode = 6,
        NoGaAndNoGtm = 7,
        BothGaAndGtm = 8,
        /// <summary>
        /// Because aliases share numbers, ToString on such a value may return either name.
        /// </summary>
        MissingGACode = MissingCode,
        RepeatedGACode = RepeatedCode,
        MultipleGACode = MultipleCode,
        HavingSynchScript = SynchScript,
        WithGACustomVars = CustomVars,
        HavingUrchinCode = UrchinCode
    }
}
