namespace MiriTo.Common.BusinessObjects
{
    /// <summary>
    /// Each name is numerator_denominator, e.g. CH4_H2 is CH4 / H2.
    /// </summary>
    public enum RogersRatio
    {
        CH4_H2 = 0,
        C2H2_C2H4,
        C2H4_C2H6,
        C2H6_CH4,
        CO2_CO
    }

    /// <summary>
    /// NotInTable follows Case5, for ratio combinations that match no case.
    /// </summary>
    public enum Rogers3
    {
        Case0 = 0,
        Case1,
        Case2,
        Case3,
        Case4,
        Case5,
        NotInTable
    }

    /// <summary>
    /// None is 0 and stands for an ungraded diagnosis that shows text only.
    /// </summary>
    public enum DiagnosisKeyGas
    {
        /// <summary> Rogers Not Graded only show words </summary>
        None = 0,
        /// <summary> H2 and CH4 top 2 but C2H2 not zero </summary>
        OverheatedOil,
        /// <summary> CO2 and CO top 2 </summary>
        OverheatedCellulose,
        /// <summary> H2 and CH4 top 2 </summary>
        CoronaOil,
        /// <summary> C2H2 and C2H4 top 2 </summary>
        ArcingOil
    }

    /// <summary>
    /// None is 0 and means no pattern matched.
    /// </summary>
    public enum DiagnosisETRAPattern
    {
        None = 0,
        H2_A,
        H2_B,
        H2_C,
        H2_D,
        CH4_A,
        CH4_B,
        CH4_C,
        CH4_D,
        C2H6_A,
        C2H6_B,
        C2H4_A,
        C2H4_B,
        C2H4_C,
        C2H4_D,
        C2H2_A
    }
}
