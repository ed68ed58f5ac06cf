namespace SelreFen.Formulae.Temperature.TCS
{
    /// <summary>
    /// Members have no explicit values, so reordering them changes the stored numbers.
    /// </summary>
    public enum StandardTCType
    {
        //热电偶的标形式
        /// <summary>
        /// (A.B.C)       
        /// </summary>
        A_B_C,

        /// <summary>
        /// (Zn.Al.Cu)
        /// </summary>
        Zn_Al_Cu,

        /// <summary>
        /// (Zn.Sb.Cu)
        /// </summary>
        Zn_Sb_Cu,

        /// <summary>
        /// Polynomial stands apart from the reference-point forms listed above it.
        /// </summary>
        Polynomial,
    }
}
