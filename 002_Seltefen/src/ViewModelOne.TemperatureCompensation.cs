/*
 * Declares one part of the partial ViewModelOne: public read/write auto-properties, all of type
 * Parametro, laid out in numbered series and holding no logic of their own. The BIF_NOTE_FILE
 * series runs from 24 to 79 and is followed by TMPVACSTABILITY inside a region. After the region
 * come the COMP_ groups: the COMP_TEMP_ACQUA and COMP_TEMP_GAS groups each have a VAL series and a
 * PERC series indexed 0 through 56 plus ACTIVE_0 and ACTIVE_1, then COMP_PRESS_GAS_VAL runs 0
 * through 56 and COMP_PRESS_GAS_PERC has indices 0 and 1. The compiler merges these members with
 * the other declarations of ViewModelOne into one type, so they share that type's state and its
 * PropertyChanged event.
 */
using Seltefen;
using System.ComponentModel;

namespace Seltefen
{
    public partial class ViewModelOne : INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// Every series here is a set of separate named properties rather than an array or list, so
        /// there is no index to loop over. Code that wants the Nth entry must either name each
        /// property in turn or build the name as a string, for example "BIF_NOTE_FILE_" + n, and
        /// look it up by reflection or through a binding path. Such string lookups are not checked
        /// by the compiler, so renaming or renumbering a property breaks them only at run time.
        /// This series starts at 24 rather than 0, so for index 24 the name must be built as
        /// BIF_NOTE_FILE_24, not from any offset.
        /// </summary>
        public Parametro BIF_NOTE_FILE_24 { get; set; }
        public Parametro BIF_NOTE_FILE_25 { get; set; }
        public Parametro BIF_NOTE_FILE_26 { get; set; }
        public Parametro BIF_NOTE_FILE_27 { get; set; }
        public Parametro BIF_NOTE_FILE_28 { get; set; }
        public Parametro BIF_NOTE_FILE_29 { get; set; }
        public Parametro BIF_NOTE_FILE_30 { get; set; }
        public Parametro BIF_NOTE_FILE_31 { get; set; }
        public Parametro BIF_NOTE_FILE_32 { get; set; }
        public Parametro BIF_NOTE_FILE_33 { get; set; }
        public Parametro BIF_NOTE_FILE_34 { get; set; }
        public Parametro BIF_NOTE_FILE_35 { get; set; }
        public Parametro BIF_NOTE_FILE_36 { get; set; }
        /// <summary>
        /// The numbering has no gaps from 24 to 79. That gives 56 properties in this series,
        /// counted inclusively: 79 − 24 + 1 = 56.
        /// </summary>
        public Parametro BIF_NOTE_FILE_37 { get; set; }
        public Parametro BIF_NOTE_FILE_38 { get; set; }
        public Parametro BIF_NOTE_FILE_39 { get; set; }
        public Parametro BIF_NOTE_FILE_40 { get; set; }
        public Parametro BIF_NOTE_FILE_41 { get; set; }
        public Parametro BIF_NOTE_FILE_42 { get; set; }
        public Parametro BIF_NOTE_FILE_43 { get; set; }
        public Parametro BIF_NOTE_FILE_44 { get; set; }
        public Parametro BIF_NOTE_FILE_45 { get; set; }
        public Parametro BIF_NOTE_FILE_46 { get; set; }
        public Parametro BIF_NOTE_FILE_47 { get; set; }
        public Parametro BIF_NOTE_FILE_48 { get; set; }
        public Parametro BIF_NOTE_FILE_49 { get; set; }
        public Parametro BIF_NOTE_FILE_50 { get; set; }
        public Parametro BIF_NOTE_FILE_51 { get; set; }
        public Parametro BIF_NOTE_FILE_52 { get; set; }
        public Parametro BIF_NOTE_FILE_53 { get; set; }
        public Parametro BIF_NOTE_FILE_54 { get; set; }
        public Parametro BIF_NOTE_FILE_55 { get; set; }
        public Parametro BIF_NOTE_FILE_56 { get; set; }
        public Parametro BIF_NOTE_FILE_57 { get; set; }
        public Parametro BIF_NOTE_FILE_58 { get; set; }
        public Parametro BIF_NOTE_FILE_59 { get; set; }
        public Parametro BIF_NOTE_FILE_60 { get; set; }
        public Parametro BIF_NOTE_FILE_61 { get; set; }
        public Parametro BIF_NOTE_FILE_62 { get; set; }
        public Parametro BIF_NOTE_FILE_63 { get; set; }
        public Parametro BIF_NOTE_FILE_64 { get; set; }
        public Parametro BIF_NOTE_FILE_65 { get; set; }
        public Parametro BIF_NOTE_FILE_66 { get; set; }
        public Parametro BIF_NOTE_FILE_67 { get; set; }
        public Parametro BIF_NOTE_FILE_68 { get; set; }
        public Parametro BIF_NOTE_FILE_69 { get; set; }
        public Parametro BIF_NOTE_FILE_70 { get; set; }
        public Parametro BIF_NOTE_FILE_71 { get; set; }
        public Parametro BIF_NOTE_FILE_72 { get; set; }
        public Parametro BIF_NOTE_FILE_73 { get; set; }
        public Parametro BIF_NOTE_FILE_74 { get; set; }
        public Parametro BIF_NOTE_FILE_75 { get; set; }
        public Parametro BIF_NOTE_FILE_76 { get; set; }
        public Parametro BIF_NOTE_FILE_77 { get; set; }
        public Parametro BIF_NOTE_FILE_78 { get; set; }
        public Parametro BIF_NOTE_FILE_79 { get; set; }
        /// <summary>
        /// TMPVACSTABILITY is the last member inside the region and does not follow the numbered
        /// naming. A loop that builds names from a prefix and an index will therefore never reach
        /// it, and it has to be addressed by its own name. The region markers around it only group
        /// lines for folding in the editor and have no effect on the compiled type.
        /// </summary>
        public Parametro TMPVACSTABILITY { get; set; }

        #endregion

        /// <summary>
        /// Like every property in this part, this setter is a plain auto-property setter and raises
        /// no PropertyChanged. Assigning a new Parametro instance here is therefore not announced
        /// by the setter itself, and listeners only learn of changes that are raised elsewhere.
        /// Indices in this series run from 0 to 56 inclusive, which gives 57 properties, so a loop
        /// over it must use n &lt;= 56 or n &lt; 57.
        /// </summary>
        public Parametro COMP_TEMP_ACQUA_VAL_0 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_1 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_2 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_3 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_4 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_5 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_6 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_7 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_8 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_9 { get; set; }
        /// <summary>
        /// Two-digit suffixes are written without padding, so the property after
        /// COMP_TEMP_ACQUA_VAL_9 is COMP_TEMP_ACQUA_VAL_10, not COMP_TEMP_ACQUA_VAL_010. Names
        /// built with a format such as "D2" would not match.
        /// </summary>
        public Parametro COMP_TEMP_ACQUA_VAL_10 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_11 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_12 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_13 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_14 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_15 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_16 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_17 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_18 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_19 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_20 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_21 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_22 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_23 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_24 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_25 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_26 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_27 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_28 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_29 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_30 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_31 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_32 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_33 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_34 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_35 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_36 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_37 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_38 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_39 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_40 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_41 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_42 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_43 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_44 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_45 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_46 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_47 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_48 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_49 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_50 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_51 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_52 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_53 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_54 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_55 { get; set; }
        public Parametro COMP_TEMP_ACQUA_VAL_56 { get; set; }

        /// <summary>
        /// The PERC series uses the same index range as the VAL series above it, 0 through 56,
        /// which is 57 entries. Code that walks both series with a single index n reaches a
        /// declared property in each for every n in that range.
        /// </summary>
        public Parametro COMP_TEMP_ACQUA_PERC_0 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_1 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_2 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_3 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_4 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_5 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_6 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_7 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_8 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_9 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_10 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_11 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_12 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_13 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_14 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_15 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_16 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_17 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_18 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_19 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_20 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_21 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_22 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_23 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_24 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_25 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_26 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_27 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_28 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_29 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_30 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_31 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_32 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_33 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_34 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_35 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_36 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_37 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_38 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_39 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_40 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_41 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_42 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_43 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_44 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_45 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_46 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_47 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_48 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_49 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_50 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_51 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_52 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_53 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_54 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_55 { get; set; }
        public Parametro COMP_TEMP_ACQUA_PERC_56 { get; set; }

        /// <summary>
        /// This group has only two ACTIVE properties, indices 0 and 1, against 57 in each of the
        /// VAL and PERC series. An index taken from the 0 to 56 range cannot be reused here: for
        /// example, building COMP_TEMP_ACQUA_ACTIVE_2 names a property that this class does not
        /// declare.
        /// </summary>
        public Parametro COMP_TEMP_ACQUA_ACTIVE_0 { get; set; }
        public Parametro COMP_TEMP_ACQUA_ACTIVE_1 { get; set; }

        /// <summary>
        /// The COMP_TEMP_GAS group repeats the layout of COMP_TEMP_ACQUA exactly: VAL 0 to 56, then
        /// PERC 0 to 56, then ACTIVE 0 and 1. Because of this, name-building code can switch
        /// between the two groups by changing the prefix alone while keeping the same index limits.
        /// </summary>
        public Parametro COMP_TEMP_GAS_VAL_0 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_1 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_2 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_3 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_4 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_5 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_6 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_7 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_8 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_9 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_10 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_11 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_12 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_13 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_14 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_15 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_16 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_17 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_18 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_19 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_20 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_21 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_22 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_23 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_24 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_25 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_26 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_27 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_28 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_29 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_30 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_31 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_32 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_33 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_34 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_35 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_36 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_37 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_38 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_39 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_40 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_41 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_42 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_43 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_44 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_45 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_46 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_47 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_48 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_49 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_50 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_51 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_52 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_53 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_54 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_55 { get; set; }
        public Parametro COMP_TEMP_GAS_VAL_56 { get; set; }

        /// <summary>
        /// As with the other PERC series, the indices run from 0 to 56 inclusive. That gives 57
        /// properties, matching COMP_TEMP_GAS_VAL one for one by suffix.
        /// </summary>
        public Parametro COMP_TEMP_GAS_PERC_0 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_1 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_2 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_3 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_4 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_5 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_6 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_7 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_8 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_9 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_10 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_11 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_12 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_13 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_14 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_15 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_16 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_17 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_18 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_19 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_20 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_21 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_22 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_23 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_24 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_25 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_26 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_27 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_28 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_29 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_30 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_31 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_32 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_33 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_34 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_35 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_36 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_37 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_38 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_39 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_40 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_41 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_42 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_43 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_44 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_45 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_46 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_47 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_48 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_49 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_50 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_51 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_52 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_53 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_54 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_55 { get; set; }
        public Parametro COMP_TEMP_GAS_PERC_56 { get; set; }

        /// <summary>
        /// There are two entries here, indices 0 and 1, mirroring COMP_TEMP_ACQUA_ACTIVE_0 and
        /// COMP_TEMP_ACQUA_ACTIVE_1.
        /// </summary>
        public Parametro COMP_TEMP_GAS_ACTIVE_0 { get; set; }
        public Parametro COMP_TEMP_GAS_ACTIVE_1 { get; set; }

        /// <summary>
        /// COMP_PRESS_GAS_VAL runs from 0 to 56 like the temperature VAL series, which gives 57
        /// properties. There is no COMP_PRESS_GAS_ACTIVE member in this part. Code that assumes the
        /// temperature group layout and builds that name will find no property declared here.
        /// </summary>
        public Parametro COMP_PRESS_GAS_VAL_0 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_1 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_2 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_3 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_4 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_5 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_6 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_7 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_8 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_9 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_10 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_11 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_12 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_13 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_14 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_15 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_16 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_17 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_18 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_19 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_20 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_21 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_22 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_23 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_24 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_25 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_26 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_27 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_28 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_29 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_30 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_31 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_32 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_33 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_34 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_35 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_36 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_37 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_38 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_39 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_40 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_41 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_42 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_43 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_44 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_45 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_46 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_47 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_48 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_49 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_50 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_51 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_52 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_53 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_54 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_55 { get; set; }
        public Parametro COMP_PRESS_GAS_VAL_56 { get; set; }

        /// <summary>
        /// The COMP_PRESS_GAS_PERC series declared here stops at index 1, so it has two entries.
        /// With an index in the 0 to 56 range used for COMP_PRESS_GAS_VAL, any index above 1 builds
        /// a name that this part of the class does not declare.
        /// </summary>
        public Parametro COMP_PRESS_GAS_PERC_0 { get; set; }
        public Parametro COMP_PRESS_GAS_PERC_1 { get; set; }
    }
}
