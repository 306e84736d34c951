/*
 * Declares one slice of the ViewModelOne partial class as a flat set of public auto-implemented
 * properties, each holding a Parametro. The properties are arranged in numbered series, three
 * regions and standalone members. No property here has logic: a getter returns whatever was last
 * assigned, and a setter replaces it without raising PropertyChanged itself. Every entry is a
 * separately named property, not an array element, so code that walks a series must name each
 * index explicitly. The index ranges noted below are the only bounds that exist.
 */
namespace Seltefen
{
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Windows;

    public partial class ViewModelOne : INotifyPropertyChanged
    {
        /// <summary>
        /// VALPIDREQOBD series: suffixes 09 through 0F, each with members A, B, C and D, for 28
        /// properties. Every suffix here has all four letters, unlike the VAL_PID series further
        /// down, where several letters are absent.
        /// </summary>
        public Parametro VALPIDREQOBD_09_A { get; set; }

        public Parametro VALPIDREQOBD_09_B { get; set; }

        public Parametro VALPIDREQOBD_09_C { get; set; }

        public Parametro VALPIDREQOBD_09_D { get; set; }

        /// <summary>
        /// After 09 the next suffix is 0A, not 10. Code that builds these names as strings from a
        /// decimal counter would produce VALPIDREQOBD_10_A and never reach this group.
        /// </summary>
        public Parametro VALPIDREQOBD_0A_A { get; set; }

        public Parametro VALPIDREQOBD_0A_B { get; set; }

        public Parametro VALPIDREQOBD_0A_C { get; set; }

        public Parametro VALPIDREQOBD_0A_D { get; set; }

        public Parametro VALPIDREQOBD_0B_A { get; set; }

        public Parametro VALPIDREQOBD_0B_B { get; set; }

        public Parametro VALPIDREQOBD_0B_C { get; set; }

        public Parametro VALPIDREQOBD_0B_D { get; set; }

        public Parametro VALPIDREQOBD_0C_A { get; set; }

        public Parametro VALPIDREQOBD_0C_B { get; set; }

        public Parametro VALPIDREQOBD_0C_C { get; set; }

        public Parametro VALPIDREQOBD_0C_D { get; set; }

        public Parametro VALPIDREQOBD_0D_A { get; set; }

        public Parametro VALPIDREQOBD_0D_B { get; set; }

        public Parametro VALPIDREQOBD_0D_C { get; set; }

        public Parametro VALPIDREQOBD_0D_D { get; set; }

        public Parametro VALPIDREQOBD_0E_A { get; set; }

        public Parametro VALPIDREQOBD_0E_B { get; set; }

        public Parametro VALPIDREQOBD_0E_C { get; set; }

        public Parametro VALPIDREQOBD_0E_D { get; set; }

        /// <summary>
        /// Last VALPIDREQOBD group: nothing with this prefix follows suffix 0F.
        /// </summary>
        public Parametro VALPIDREQOBD_0F_A { get; set; }

        public Parametro VALPIDREQOBD_0F_B { get; set; }

        public Parametro VALPIDREQOBD_0F_C { get; set; }

        public Parametro VALPIDREQOBD_0F_D { get; set; }

        /// <summary>
        /// OBDINITPAR series: numbered 16 through 34 with no gaps, 19 properties in all. Because
        /// the series starts at 16, a zero-based position is the number minus 16; for example,
        /// OBDINITPAR20 sits at offset 20 − 16 = 4.
        /// </summary>
        public Parametro OBDINITPAR16 { get; set; }

        public Parametro OBDINITPAR17 { get; set; }

        public Parametro OBDINITPAR18 { get; set; }

        public Parametro OBDINITPAR19 { get; set; }

        public Parametro OBDINITPAR20 { get; set; }

        public Parametro OBDINITPAR21 { get; set; }

        public Parametro OBDINITPAR22 { get; set; }

        public Parametro OBDINITPAR23 { get; set; }

        public Parametro OBDINITPAR24 { get; set; }

        public Parametro OBDINITPAR25 { get; set; }

		public Parametro OBDINITPAR26 { get; set; }

        public Parametro OBDINITPAR27 { get; set; }

        public Parametro OBDINITPAR28 { get; set; }

        public Parametro OBDINITPAR29 { get; set; }

        public Parametro OBDINITPAR30 { get; set; }

        public Parametro OBDINITPAR31 { get; set; }

        public Parametro OBDINITPAR32 { get; set; }

        public Parametro OBDINITPAR33 { get; set; }

        /// <summary>
        /// Last OBDINITPAR entry, which gives 34 − 16 + 1 = 19 members.
        /// </summary>
        public Parametro OBDINITPAR34 { get; set; }

        /// <summary>
        /// From here down to IDVALVBAT the properties are standalone rather than numbered series,
        /// so each is reached only through its own name.
        /// </summary>
        public Parametro ABILVACCAMPBENZ { get; set; }

        public Parametro ABILACQVACUM { get; set; }

        /// <summary>
        /// Despite the trailing 0, no PTINJ13XTAB1 or higher index is declared next to this
        /// property.
        /// </summary>
        public Parametro PTINJ13XTAB0 { get; set; }

        /// <summary>
        /// These four PTR properties form a two-by-two set: PTRINS and PTRAGCOR, each with an
        /// OBDCAMP and a MAPCAMP variant. A change made to one variant may need matching in its
        /// three siblings, since each is an independent slot.
        /// </summary>
        public Parametro PTRINSOBDCAMP { get; set; }

        public Parametro PTRAGCOROBDCAMP { get; set; }

        public Parametro PTRINSMAPCAMP { get; set; }

        public Parametro PTRAGCORMAPCAMP { get; set; }

        /// <summary>
        /// TEMPHARDWARE and TEMPHARDWARE1 differ only by a trailing 1. TEMPLIMITHW and TEMPLIMITHW1
        /// below follow the same naming, with no underscore before the digit.
        /// </summary>
        public Parametro TEMPHARDWARE { get; set; }

        public Parametro TEMPHARDWARE1 { get; set; }

        /// <summary>
        /// VALCURRKEY, MKVALCURR, QKVALCURR, VALCURRHIGHLIMIT and VALCURRLOWLIMIT share a stem but
        /// are independent properties.
        /// </summary>
        public Parametro VALCURRKEY { get; set; }

        public Parametro SELRPMTEMP1 { get; set; }

        public Parametro MKVALCURR { get; set; }

        public Parametro QKVALCURR { get; set; }

        public Parametro STOREVALMEQ { get; set; }

        public Parametro TIMECURRLIMIT { get; set; }

        /// <summary>
        /// These setters accept any Parametro. The properties themselves keep no ordering between
        /// VALCURRHIGHLIMIT and VALCURRLOWLIMIT, nor any relation to TIMECURRLIMIT.
        /// </summary>
        public Parametro VALCURRHIGHLIMIT { get; set; }

        public Parametro TEMPLIMITHW { get; set; }

        public Parametro TEMPLIMITHW1 { get; set; }

        public Parametro VALCURRLOWLIMIT { get; set; }

        public Parametro STATO_HWCNFG { get; set; }

        public Parametro SELTEMPLAMBDA1 { get; set; }

        public Parametro TOLLFINETUNE { get; set; }

        public Parametro ABILBENZLOWTINJGAS { get; set; }

        public Parametro SOLSWITCHB_MININGGAS { get; set; }

        public Parametro MINON_INJGASEXIT { get; set; }

        /// <summary>
        /// IDVALVBAT is declared just outside the VBATT_ID region, so it is not among the region's
        /// members.
        /// </summary>
        public Parametro IDVALVBAT { get; set; }

        #region VBATT_ID
        /// <summary>
        /// VBATT_ID region: COMP_VBAT_VAL_0 through COMP_VBAT_VAL_56, then COMP_VBAT_PERC_0 through
        /// COMP_VBAT_PERC_56, then two ACTIVE members. Indices are zero-based, so each of the VAL
        /// and PERC series has 57 members, not 56. Both series run over the same range, so index i
        /// names exactly one member in each; the last such pair, for example, is COMP_VBAT_VAL_56
        /// and COMP_VBAT_PERC_56.
        /// </summary>
        public Parametro COMP_VBAT_VAL_0 { get; set; }

        public Parametro COMP_VBAT_VAL_1 { get; set; }

        public Parametro COMP_VBAT_VAL_2 { get; set; }

        public Parametro COMP_VBAT_VAL_3 { get; set; }

        public Parametro COMP_VBAT_VAL_4 { get; set; }

        public Parametro COMP_VBAT_VAL_5 { get; set; }

        public Parametro COMP_VBAT_VAL_6 { get; set; }

        public Parametro COMP_VBAT_VAL_7 { get; set; }

        public Parametro COMP_VBAT_VAL_8 { get; set; }

        public Parametro COMP_VBAT_VAL_9 { get; set; }

        public Parametro COMP_VBAT_VAL_10 { get; set; }

        public Parametro COMP_VBAT_VAL_11 { get; set; }

        public Parametro COMP_VBAT_VAL_12 { get; set; }

        public Parametro COMP_VBAT_VAL_13 { get; set; }

        public Parametro COMP_VBAT_VAL_14 { get; set; }

        public Parametro COMP_VBAT_VAL_15 { get; set; }

        public Parametro COMP_VBAT_VAL_16 { get; set; }

        public Parametro COMP_VBAT_VAL_17 { get; set; }

        public Parametro COMP_VBAT_VAL_18 { get; set; }

        public Parametro COMP_VBAT_VAL_19 { get; set; }

        public Parametro COMP_VBAT_VAL_20 { get; set; }

        public Parametro COMP_VBAT_VAL_21 { get; set; }

        public Parametro COMP_VBAT_VAL_22 { get; set; }

        public Parametro COMP_VBAT_VAL_23 { get; set; }

        public Parametro COMP_VBAT_VAL_24 { get; set; }

        public Parametro COMP_VBAT_VAL_25 { get; set; }

        public Parametro COMP_VBAT_VAL_26 { get; set; }

        public Parametro COMP_VBAT_VAL_27 { get; set; }

        /// <summary>
        /// Mid-series member; the VAL numbering has no gaps between 0 and 56, so every integer in
        /// that range maps to a declared property.
        /// </summary>
        public Parametro COMP_VBAT_VAL_28 { get; set; }

        public Parametro COMP_VBAT_VAL_29 { get; set; }

        public Parametro COMP_VBAT_VAL_30 { get; set; }

        public Parametro COMP_VBAT_VAL_31 { get; set; }

        public Parametro COMP_VBAT_VAL_32 { get; set; }

        public Parametro COMP_VBAT_VAL_33 { get; set; }

        public Parametro COMP_VBAT_VAL_34 { get; set; }

        public Parametro COMP_VBAT_VAL_35 { get; set; }

        public Parametro COMP_VBAT_VAL_36 { get; set; }

        public Parametro COMP_VBAT_VAL_37 { get; set; }

        public Parametro COMP_VBAT_VAL_38 { get; set; }

        public Parametro COMP_VBAT_VAL_39 { get; set; }

        public Parametro COMP_VBAT_VAL_40 { get; set; }

        public Parametro COMP_VBAT_VAL_41 { get; set; }

        public Parametro COMP_VBAT_VAL_42 { get; set; }

        public Parametro COMP_VBAT_VAL_43 { get; set; }

        public Parametro COMP_VBAT_VAL_44 { get; set; }

        public Parametro COMP_VBAT_VAL_45 { get; set; }

        public Parametro COMP_VBAT_VAL_46 { get; set; }

        public Parametro COMP_VBAT_VAL_47 { get; set; }

        public Parametro COMP_VBAT_VAL_48 { get; set; }

        public Parametro COMP_VBAT_VAL_49 { get; set; }

        public Parametro COMP_VBAT_VAL_50 { get; set; }

        public Parametro COMP_VBAT_VAL_51 { get; set; }

        public Parametro COMP_VBAT_VAL_52 { get; set; }

        public Parametro COMP_VBAT_VAL_53 { get; set; }

        public Parametro COMP_VBAT_VAL_54 { get; set; }

        public Parametro COMP_VBAT_VAL_55 { get; set; }

        /// <summary>
        /// Last VAL index is 56. There is no COMP_VBAT_VAL_57, whereas the TMORTO series below does
        /// reach 57.
        /// </summary>
        public Parametro COMP_VBAT_VAL_56 { get; set; }

        /// <summary>
        /// Start of the PERC series, again counted from 0; it mirrors the VAL series index for
        /// index.
        /// </summary>
        public Parametro COMP_VBAT_PERC_0 { get; set; }

        public Parametro COMP_VBAT_PERC_1 { get; set; }

        public Parametro COMP_VBAT_PERC_2 { get; set; }

        public Parametro COMP_VBAT_PERC_3 { get; set; }

        public Parametro COMP_VBAT_PERC_4 { get; set; }

        public Parametro COMP_VBAT_PERC_5 { get; set; }

        public Parametro COMP_VBAT_PERC_6 { get; set; }

        public Parametro COMP_VBAT_PERC_7 { get; set; }

        public Parametro COMP_VBAT_PERC_8 { get; set; }

        public Parametro COMP_VBAT_PERC_9 { get; set; }

        public Parametro COMP_VBAT_PERC_10 { get; set; }

        public Parametro COMP_VBAT_PERC_11 { get; set; }

        public Parametro COMP_VBAT_PERC_12 { get; set; }

        public Parametro COMP_VBAT_PERC_13 { get; set; }

        public Parametro COMP_VBAT_PERC_14 { get; set; }

        public Parametro COMP_VBAT_PERC_15 { get; set; }

        public Parametro COMP_VBAT_PERC_16 { get; set; }

        public Parametro COMP_VBAT_PERC_17 { get; set; }

        public Parametro COMP_VBAT_PERC_18 { get; set; }

        public Parametro COMP_VBAT_PERC_19 { get; set; }

        public Parametro COMP_VBAT_PERC_20 { get; set; }

        public Parametro COMP_VBAT_PERC_21 { get; set; }

        public Parametro COMP_VBAT_PERC_22 { get; set; }

        public Parametro COMP_VBAT_PERC_23 { get; set; }

        public Parametro COMP_VBAT_PERC_24 { get; set; }

        public Parametro COMP_VBAT_PERC_25 { get; set; }

        public Parametro COMP_VBAT_PERC_26 { get; set; }

        public Parametro COMP_VBAT_PERC_27 { get; set; }

        public Parametro COMP_VBAT_PERC_28 { get; set; }

        public Parametro COMP_VBAT_PERC_29 { get; set; }

        public Parametro COMP_VBAT_PERC_30 { get; set; }

        public Parametro COMP_VBAT_PERC_31 { get; set; }

        public Parametro COMP_VBAT_PERC_32 { get; set; }

        public Parametro COMP_VBAT_PERC_33 { get; set; }

        public Parametro COMP_VBAT_PERC_34 { get; set; }

        public Parametro COMP_VBAT_PERC_35 { get; set; }

        public Parametro COMP_VBAT_PERC_36 { get; set; }

        public Parametro COMP_VBAT_PERC_37 { get; set; }

        public Parametro COMP_VBAT_PERC_38 { get; set; }

        public Parametro COMP_VBAT_PERC_39 { get; set; }

        public Parametro COMP_VBAT_PERC_40 { get; set; }

        public Parametro COMP_VBAT_PERC_41 { get; set; }

        public Parametro COMP_VBAT_PERC_42 { get; set; }

        public Parametro COMP_VBAT_PERC_43 { get; set; }

        public Parametro COMP_VBAT_PERC_44 { get; set; }

        public Parametro COMP_VBAT_PERC_45 { get; set; }

        public Parametro COMP_VBAT_PERC_46 { get; set; }

        public Parametro COMP_VBAT_PERC_47 { get; set; }

        public Parametro COMP_VBAT_PERC_48 { get; set; }

        public Parametro COMP_VBAT_PERC_49 { get; set; }

        public Parametro COMP_VBAT_PERC_50 { get; set; }

        public Parametro COMP_VBAT_PERC_51 { get; set; }

        public Parametro COMP_VBAT_PERC_52 { get; set; }

        public Parametro COMP_VBAT_PERC_53 { get; set; }

        public Parametro COMP_VBAT_PERC_54 { get; set; }

        public Parametro COMP_VBAT_PERC_55 { get; set; }

        /// <summary>
        /// Last PERC index, 56, which closes the 57-member series.
        /// </summary>
        public Parametro COMP_VBAT_PERC_56 { get; set; }

        /// <summary>
        /// This region has two ACTIVE members, _0 and _1. The TMORTO and BADBIT regions each have a
        /// single unsuffixed ACTIVE property, so code that treats the three regions alike must
        /// handle this difference.
        /// </summary>
        public Parametro COMP_VBAT_ACTIVE_0 { get; set; }

        public Parametro COMP_VBAT_ACTIVE_1 { get; set; }
        #endregion VBATT_ID

        #region TMORTO
        /// <summary>
        /// TMORTO region: COMP_TMORTO_PERC_0 through COMP_TMORTO_PERC_57, 58 members, which is one
        /// more than the VBAT PERC series. It has no VAL counterpart. A loop reused from the VBAT
        /// range 0 to 56 would miss COMP_TMORTO_PERC_57.
        /// </summary>
        public Parametro COMP_TMORTO_PERC_0 { get; set; }

        public Parametro COMP_TMORTO_PERC_1 { get; set; }

        public Parametro COMP_TMORTO_PERC_2 { get; set; }

        public Parametro COMP_TMORTO_PERC_3 { get; set; }

        public Parametro COMP_TMORTO_PERC_4 { get; set; }

        public Parametro COMP_TMORTO_PERC_5 { get; set; }

        public Parametro COMP_TMORTO_PERC_6 { get; set; }

        public Parametro COMP_TMORTO_PERC_7 { get; set; }

        public Parametro COMP_TMORTO_PERC_8 { get; set; }

        public Parametro COMP_TMORTO_PERC_9 { get; set; }

        public Parametro COMP_TMORTO_PERC_10 { get; set; }

        public Parametro COMP_TMORTO_PERC_11 { get; set; }

        public Parametro COMP_TMORTO_PERC_12 { get; set; }

        public Parametro COMP_TMORTO_PERC_13 { get; set; }

        public Parametro COMP_TMORTO_PERC_14 { get; set; }

        public Parametro COMP_TMORTO_PERC_15 { get; set; }

        public Parametro COMP_TMORTO_PERC_16 { get; set; }

        public Parametro COMP_TMORTO_PERC_17 { get; set; }

        public Parametro COMP_TMORTO_PERC_18 { get; set; }

        public Parametro COMP_TMORTO_PERC_19 { get; set; }

        public Parametro COMP_TMORTO_PERC_20 { get; set; }

        public Parametro COMP_TMORTO_PERC_21 { get; set; }

        public Parametro COMP_TMORTO_PERC_22 { get; set; }

        public Parametro COMP_TMORTO_PERC_23 { get; set; }

        public Parametro COMP_TMORTO_PERC_24 { get; set; }

        public Parametro COMP_TMORTO_PERC_25 { get; set; }

        public Parametro COMP_TMORTO_PERC_26 { get; set; }

        public Parametro COMP_TMORTO_PERC_27 { get; set; }

        public Parametro COMP_TMORTO_PERC_28 { get; set; }

        public Parametro COMP_TMORTO_PERC_29 { get; set; }

        public Parametro COMP_TMORTO_PERC_30 { get; set; }

        public Parametro COMP_TMORTO_PERC_31 { get; set; }

        public Parametro COMP_TMORTO_PERC_32 { get; set; }

        public Parametro COMP_TMORTO_PERC_33 { get; set; }

        public Parametro COMP_TMORTO_PERC_34 { get; set; }

        public Parametro COMP_TMORTO_PERC_35 { get; set; }

        public Parametro COMP_TMORTO_PERC_36 { get; set; }

        public Parametro COMP_TMORTO_PERC_37 { get; set; }

        public Parametro COMP_TMORTO_PERC_38 { get; set; }

        public Parametro COMP_TMORTO_PERC_39 { get; set; }

        public Parametro COMP_TMORTO_PERC_40 { get; set; }

        public Parametro COMP_TMORTO_PERC_41 { get; set; }

        public Parametro COMP_TMORTO_PERC_42 { get; set; }

        public Parametro COMP_TMORTO_PERC_43 { get; set; }

        public Parametro COMP_TMORTO_PERC_44 { get; set; }

        public Parametro COMP_TMORTO_PERC_45 { get; set; }

        public Parametro COMP_TMORTO_PERC_46 { get; set; }

        public Parametro COMP_TMORTO_PERC_47 { get; set; }

        public Parametro COMP_TMORTO_PERC_48 { get; set; }

        public Parametro COMP_TMORTO_PERC_49 { get; set; }

        public Parametro COMP_TMORTO_PERC_50 { get; set; }

        public Parametro COMP_TMORTO_PERC_51 { get; set; }

        public Parametro COMP_TMORTO_PERC_52 { get; set; }

        public Parametro COMP_TMORTO_PERC_53 { get; set; }

        public Parametro COMP_TMORTO_PERC_54 { get; set; }

        public Parametro COMP_TMORTO_PERC_55 { get; set; }

        public Parametro COMP_TMORTO_PERC_56 { get; set; }

        /// <summary>
        /// Index 57, present only in this series and not in the VBAT series.
        /// </summary>
        public Parametro COMP_TMORTO_PERC_57 { get; set; }

        /// <summary>
        /// Single ACTIVE member for the TMORTO region, with no numeric suffix.
        /// </summary>
        public Parametro COMP_TMORTO_ACTIVE { get; set; }
        #endregion TMORTO

        #region BADBIT
        /// <summary>
        /// BADBIT region: TAB_BADBIT_0 through TAB_BADBIT_14, 15 zero-based members, followed by
        /// TAB_BADBIT_ACTIVE.
        /// </summary>
        public Parametro TAB_BADBIT_0 { get; set; }

        public Parametro TAB_BADBIT_1 { get; set; }

        public Parametro TAB_BADBIT_2 { get; set; }

        public Parametro TAB_BADBIT_3 { get; set; }

        public Parametro TAB_BADBIT_4 { get; set; }

        public Parametro TAB_BADBIT_5 { get; set; }

        public Parametro TAB_BADBIT_6 { get; set; }

        public Parametro TAB_BADBIT_7 { get; set; }

        public Parametro TAB_BADBIT_8 { get; set; }

        public Parametro TAB_BADBIT_9 { get; set; }

        public Parametro TAB_BADBIT_10 { get; set; }

        public Parametro TAB_BADBIT_11 { get; set; }

        public Parametro TAB_BADBIT_12 { get; set; }

        public Parametro TAB_BADBIT_13 { get; set; }

        public Parametro TAB_BADBIT_14 { get; set; }

        /// <summary>
        /// The ACTIVE member here keeps the TAB_ prefix, unlike COMP_TMORTO_ACTIVE and
        /// COMP_VBAT_ACTIVE_0/1, which use the COMP_ prefix.
        /// </summary>
        public Parametro TAB_BADBIT_ACTIVE { get; set; }
        #endregion BADBIT

        /// <summary>
        /// IDBADBIT sits outside the BADBIT region, just as IDVALVBAT sits outside VBATT_ID.
        /// </summary>
        public Parametro IDBADBIT { get; set; }

        public Parametro PEAKMAXCURR { get; set; }

        /// <summary>
        /// MAPP_CNTR_ENTER is spelled with a double P and underscores, unlike HYSTERMAPCNTR,
        /// MINONMAPCNTR, MAXONMAPCNTR and ABILMAPCNTR. A text search for MAPCNTR will not find it.
        /// </summary>
        public Parametro MAPP_CNTR_ENTER { get; set; }

        public Parametro HYSTERMAPCNTR { get; set; }

        public Parametro MINONMAPCNTR { get; set; }

        public Parametro MAXONMAPCNTR { get; set; }

        public Parametro ABILMAPCNTR { get; set; }

        public Parametro MAXDUTYBENZ { get; set; }

        public Parametro MAX_TINJ_HEAT { get; set; }

        public Parametro NUMCILINDRI { get; set; }

        /// <summary>
        /// TEMPOINIETTATA_0 carries index 0 but is the only member with this prefix. The related
        /// TEMPOEXTRAINIETTATE series below starts at 1.
        /// </summary>
        public Parametro TEMPOINIETTATA_0 { get; set; }

        public Parametro PERIODOINIETTATA { get; set; }

        public Parametro NUMEXTRAINIETTATE { get; set; }

        /// <summary>
        /// TEMPOEXTRAINIETTATE_1 through _5 are five one-based members. Their DELAYEXTRAINIETTATE_1
        /// through _5 counterparts are declared much later, after VAL_PID_12_A, rather than beside
        /// them.
        /// </summary>
        public Parametro TEMPOEXTRAINIETTATE_1 { get; set; }

        public Parametro TEMPOEXTRAINIETTATE_2 { get; set; }

        public Parametro TEMPOEXTRAINIETTATE_3 { get; set; }

        public Parametro TEMPOEXTRAINIETTATE_4 { get; set; }

        public Parametro TEMPOEXTRAINIETTATE_5 { get; set; }

        /// <summary>
        /// ORDINEINIETTATA_0 through _7 are eight zero-based members. Unlike the EXTRA series, this
        /// numbering starts at 0.
        /// </summary>
        public Parametro ORDINEINIETTATA_0 { get; set; }

        public Parametro ORDINEINIETTATA_1 { get; set; }

        public Parametro ORDINEINIETTATA_2 { get; set; }

        public Parametro ORDINEINIETTATA_3 { get; set; }

        public Parametro ORDINEINIETTATA_4 { get; set; }

        public Parametro ORDINEINIETTATA_5 { get; set; }

        public Parametro ORDINEINIETTATA_6 { get; set; }

        public Parametro ORDINEINIETTATA_7 { get; set; }

        /// <summary>
        /// PWMONINIETTATA and PWMOFFINIETTATA are a pair that differ only in ON and OFF; each is
        /// set independently.
        /// </summary>
        public Parametro PWMONINIETTATA { get; set; }

        public Parametro PWMOFFINIETTATA { get; set; }

        public Parametro TEMPOPICCOINIETTATA { get; set; }

        public Parametro INTERSPEGNIMENTO { get; set; }

        /// <summary>
        /// ABILINIEZIONE, ABILRPM and ABILKEY share the ABIL prefix with ABILMAPCNTR,
        /// ABILVACCAMPBENZ and the other standalone ABIL members above.
        /// </summary>
        public Parametro ABILINIEZIONE { get; set; }

        public Parametro ABILRPM { get; set; }

        public Parametro ABILKEY { get; set; }

        /// <summary>
        /// TEMPOACCENSIONERPM and PERIODOACCENSIONERPM follow the same TEMPO and PERIODO naming as
        /// TEMPOINIETTATA_0 and PERIODOINIETTATA, but without an index on the TEMPO member.
        /// </summary>
        public Parametro TEMPOACCENSIONERPM { get; set; }

        public Parametro PERIODOACCENSIONERPM { get; set; }

        /// <summary>
        /// TEMPOEXTRACCRPM_1 through _5 and DELAYEXTRACCRPM_1 through _5 are declared together
        /// here, five one-based members each. Their count property NUMEXTRAACCRPM comes later,
        /// after DELAYEXTRAINIETTATE_5.
        /// </summary>
        public Parametro TEMPOEXTRACCRPM_1 { get; set; }

        public Parametro TEMPOEXTRACCRPM_2 { get; set; }

        public Parametro TEMPOEXTRACCRPM_3 { get; set; }

        public Parametro TEMPOEXTRACCRPM_4 { get; set; }

        public Parametro TEMPOEXTRACCRPM_5 { get; set; }

        public Parametro DELAYEXTRACCRPM_1 { get; set; }

        public Parametro DELAYEXTRACCRPM_2 { get; set; }

        public Parametro DELAYEXTRACCRPM_3 { get; set; }

        public Parametro DELAYEXTRACCRPM_4 { get; set; }

        public Parametro DELAYEXTRACCRPM_5 { get; set; }

        /// <summary>
        /// The eight ANASIM properties mix three suffix styles: ANASIM_MAP_IN_1 has an underscore,
        /// ANASIM_LAMBDA_IN2 uses 2 with no underscore, and ANASIM_TEMPACQUA1 uses 1 with no
        /// underscore. Names must be matched exactly as spelled.
        /// </summary>
        public Parametro ANASIM_MAP_IN { get; set; }

        public Parametro ANASIM_MAP_IN_1 { get; set; }

        public Parametro ANASIM_LAMBDA_IN { get; set; }

        public Parametro ANASIM_LAMBDA_IN2 { get; set; }

        public Parametro ANASIM_TEMPACQUA { get; set; }

        public Parametro ANASIM_TEMPACQUA1 { get; set; }

        public Parametro ANASIM_VALFISLEVEL { get; set; }

        public Parametro ANASIM_FREE { get; set; }

        /// <summary>
        /// Seven OBD_ properties follow, each a separate slot. Nothing here enforces how many of
        /// them are set or which one applies.
        /// </summary>
        public Parametro OBD_INIT_FAST { get; set; }

        public Parametro OBD_5BAUD { get; set; }

        public Parametro OBD_5BAUD_ISO9141 { get; set; }

        public Parametro OBD_CAN_STD_250K { get; set; }

        public Parametro OBD_CAN_STD_500K { get; set; }

        public Parametro OBD_CAN_EXT_250K { get; set; }

        public Parametro OBD_CAN_EXT_500K { get; set; }

        public Parametro NUM_ECU { get; set; }

        public Parametro ADDR_ECU_BENZ { get; set; }

        /// <summary>
        /// VAL_PID_00 and VAL_PID_20 have no letter suffix. The remaining unsuffixed ones, 40, 60,
        /// 80, A0, C0 and E0, are declared further down after NUMEXTRAACCRPM.
        /// </summary>
        public Parametro VAL_PID_00 { get; set; }

        public Parametro VAL_PID_20 { get; set; }

        /// <summary>
        /// From here the VAL_PID properties carry a letter suffix, and the set of letters varies by
        /// number: 01 has A through D, 02 and 03 have A and B, and 04 and 05 have only A. Code that
        /// assumes the same letters for every number will fail to find some names.
        /// </summary>
        public Parametro VAL_PID_01_A { get; set; }

        public Parametro VAL_PID_01_B { get; set; }

        public Parametro VAL_PID_01_C { get; set; }

        public Parametro VAL_PID_01_D { get; set; }

        public Parametro VAL_PID_02_A { get; set; }

        public Parametro VAL_PID_02_B { get; set; }

        public Parametro VAL_PID_03_A { get; set; }

        public Parametro VAL_PID_03_B { get; set; }

        public Parametro VAL_PID_04_A { get; set; }

        public Parametro VAL_PID_05_A { get; set; }

        public Parametro VAL_PID_06_A { get; set; }

        public Parametro VAL_PID_06_B { get; set; }

        public Parametro VAL_PID_07_A { get; set; }

        public Parametro VAL_PID_07_B { get; set; }

        public Parametro VAL_PID_08_A { get; set; }

        public Parametro VAL_PID_08_B { get; set; }

        public Parametro VAL_PID_09_A { get; set; }

        public Parametro VAL_PID_09_B { get; set; }

        public Parametro VAL_PID_0A_A { get; set; }

        public Parametro VAL_PID_0B_A { get; set; }

        /// <summary>
        /// This is the only member for 0C; there is no VAL_PID_0C_A, so a lookup that expects an _A
        /// for every number fails here.
        /// </summary>
        public Parametro VAL_PID_0C_B { get; set; }

        public Parametro VAL_PID_0D_A { get; set; }

        public Parametro VAL_PID_0E_A { get; set; }

        public Parametro VAL_PID_0F_A { get; set; }

        public Parametro VAL_PID_10_A { get; set; }

        public Parametro VAL_PID_10_B { get; set; }

        /// <summary>
        /// The lettered sequence pauses after VAL_PID_12_A and resumes at VAL_PID_13_A below, after
        /// the error-code block.
        /// </summary>
        public Parametro VAL_PID_11_A { get; set; }

        public Parametro VAL_PID_12_A { get; set; }

        /// <summary>
        /// DELAYEXTRAINIETTATE_1 through _5 match TEMPOEXTRAINIETTATE_1 through _5 by index, five
        /// one-based members declared apart from them.
        /// </summary>
        public Parametro DELAYEXTRAINIETTATE_1 { get; set; }

        public Parametro DELAYEXTRAINIETTATE_2 { get; set; }

        public Parametro DELAYEXTRAINIETTATE_3 { get; set; }

        public Parametro DELAYEXTRAINIETTATE_4 { get; set; }

        public Parametro DELAYEXTRAINIETTATE_5 { get; set; }

        /// <summary>
        /// NUMEXTRAACCRPM is declared here, away from the TEMPOEXTRACCRPM and DELAYEXTRACCRPM
        /// series it shares a stem with.
        /// </summary>
        public Parametro NUMEXTRAACCRPM { get; set; }

        /// <summary>
        /// The last unsuffixed VAL_PID members, 40 through E0, continue the unsuffixed VAL_PID_00
        /// and VAL_PID_20 declared earlier.
        /// </summary>
        public Parametro VAL_PID_40 { get; set; }

        public Parametro VAL_PID_60 { get; set; }

        public Parametro VAL_PID_80 { get; set; }

        public Parametro VAL_PID_A0 { get; set; }

        public Parametro VAL_PID_C0 { get; set; }

        public Parametro VAL_PID_E0 { get; set; }

        /// <summary>
        /// NUM_ERRDTC_SERV_03 and CODE_SERV03_ERR_01 through _03 start one error group, and SERV_07
        /// repeats the layout. Each group has four CODE members in total, since the _04 entries of
        /// both are declared after CODE_SERV07_ERR_03.
        /// </summary>
        public Parametro NUM_ERRDTC_SERV_03 { get; set; }

        public Parametro CODE_SERV03_ERR_01 { get; set; }

        public Parametro CODE_SERV03_ERR_02 { get; set; }

        public Parametro CODE_SERV03_ERR_03 { get; set; }

        public Parametro NUM_ERRDTC_SERV_07 { get; set; }

        public Parametro CODE_SERV07_ERR_01 { get; set; }

        public Parametro CODE_SERV07_ERR_02 { get; set; }

        public Parametro CODE_SERV07_ERR_03 { get; set; }

        /// <summary>
        /// CODE_SERV03_ERR_04 is declared out of numeric order, after the SERV07 entries; lookups
        /// by name are unaffected by where it sits.
        /// </summary>
        public Parametro CODE_SERV03_ERR_04 { get; set; }

        public Parametro CODE_SERV07_ERR_04 { get; set; }

        /// <summary>
        /// The lettered VAL_PID sequence resumes at 13. Numbers 14 through 1B each have both A and
        /// B.
        /// </summary>
        public Parametro VAL_PID_13_A { get; set; }

        public Parametro VAL_PID_14_A { get; set; }

        public Parametro VAL_PID_14_B { get; set; }

        public Parametro VAL_PID_15_A { get; set; }

        public Parametro VAL_PID_15_B { get; set; }

        public Parametro VAL_PID_16_A { get; set; }

        public Parametro VAL_PID_16_B { get; set; }

        public Parametro VAL_PID_17_A { get; set; }

        public Parametro VAL_PID_17_B { get; set; }

        public Parametro VAL_PID_18_A { get; set; }

        public Parametro VAL_PID_18_B { get; set; }

        public Parametro VAL_PID_19_A { get; set; }

        public Parametro VAL_PID_19_B { get; set; }

        public Parametro VAL_PID_1A_A { get; set; }

        public Parametro VAL_PID_1A_B { get; set; }

        public Parametro VAL_PID_1B_A { get; set; }

        public Parametro VAL_PID_1B_B { get; set; }

        /// <summary>
        /// VAL_PID_1C, 1D and 1E have only an A member, then 1F returns to A and B.
        /// </summary>
        public Parametro VAL_PID_1C_A { get; set; }

        public Parametro VAL_PID_1D_A { get; set; }

        public Parametro VAL_PID_1E_A { get; set; }

        public Parametro VAL_PID_1F_A { get; set; }

        public Parametro VAL_PID_1F_B { get; set; }

        /// <summary>
        /// The sequence jumps from 1F to 21: 20 exists only as the unsuffixed VAL_PID_20, with no
        /// VAL_PID_20_A or _B.
        /// </summary>
        public Parametro VAL_PID_21_A { get; set; }

        public Parametro VAL_PID_21_B { get; set; }

        public Parametro VAL_PID_22_A { get; set; }

        public Parametro VAL_PID_22_B { get; set; }

        public Parametro VAL_PID_23_A { get; set; }

        /// <summary>
        /// Last member, VAL_PID_23_B. Numbers 21 through 23 each have both A and B.
        /// </summary>
        public Parametro VAL_PID_23_B { get; set; }
    }
}
