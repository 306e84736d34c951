/*
 * Holds a flat set of public Parametro properties on the ViewModelOne partial class, each an
 * auto-property whose getter and setter run no logic of their own. Nothing here assigns, reads or
 * groups them, so each property keeps its type's default value until other code sets it. Because
 * they are auto-properties, their setters raise no PropertyChanged event, so replacing one of
 * these objects is not announced from here; the using directive brings in the
 * INotifyPropertyChanged interface the class declares. The names fall into numbered families
 * declared in runs, such as VAL_PID_ entries with letter suffixes, MCU_UID_, FW_LD_NAME_ and
 * ANASIM_IN_FEED_DAC_.
 */
using System.ComponentModel;

namespace Seltefen
{
    public partial class ViewModelOne : INotifyPropertyChanged
    {
        /// <summary>
        /// The VAL_PID_ names carry a two-character suffix that runs in hexadecimal order from 24
        /// to 3F, then a letter; suffixes 24 through 2B each have four entries, lettered A to D.
        /// </summary>
        public Parametro VAL_PID_24_A { get; set; }
        public Parametro VAL_PID_24_B { get; set; }
        public Parametro VAL_PID_24_C { get; set; }
        public Parametro VAL_PID_24_D { get; set; }
        public Parametro VAL_PID_25_A { get; set; }
        public Parametro VAL_PID_25_B { get; set; }
        public Parametro VAL_PID_25_C { get; set; }
        public Parametro VAL_PID_25_D { get; set; }
        public Parametro VAL_PID_26_A { get; set; }
        public Parametro VAL_PID_26_B { get; set; }
        public Parametro VAL_PID_26_C { get; set; }
        public Parametro VAL_PID_26_D { get; set; }
        public Parametro VAL_PID_27_A { get; set; }
        public Parametro VAL_PID_27_B { get; set; }
        public Parametro VAL_PID_27_C { get; set; }
        public Parametro VAL_PID_27_D { get; set; }
        public Parametro VAL_PID_28_A { get; set; }
        public Parametro VAL_PID_28_B { get; set; }
        public Parametro VAL_PID_28_C { get; set; }
        public Parametro VAL_PID_28_D { get; set; }
        public Parametro VAL_PID_29_A { get; set; }
        public Parametro VAL_PID_29_B { get; set; }
        public Parametro VAL_PID_29_C { get; set; }
        public Parametro VAL_PID_29_D { get; set; }
        public Parametro VAL_PID_2A_A { get; set; }
        public Parametro VAL_PID_2A_B { get; set; }
        public Parametro VAL_PID_2A_C { get; set; }
        public Parametro VAL_PID_2A_D { get; set; }
        public Parametro VAL_PID_2B_A { get; set; }
        public Parametro VAL_PID_2B_B { get; set; }
        public Parametro VAL_PID_2B_C { get; set; }
        public Parametro VAL_PID_2B_D { get; set; }
        /// <summary>
        /// From 2C to 30 each suffix has only an A entry, so the number of letters per suffix is
        /// not fixed and any lookup by suffix and letter must allow for letters that do not exist,
        /// for example VAL_PID_2C_B.
        /// </summary>
        public Parametro VAL_PID_2C_A { get; set; }
        public Parametro VAL_PID_2D_A { get; set; }
        public Parametro VAL_PID_2E_A { get; set; }
        public Parametro VAL_PID_2F_A { get; set; }
        public Parametro VAL_PID_30_A { get; set; }
        /// <summary>
        /// Suffixes 31 and 32 have A and B entries, while 33 below has only A.
        /// </summary>
        public Parametro VAL_PID_31_A { get; set; }
        public Parametro VAL_PID_31_B { get; set; }
        public Parametro VAL_PID_32_A { get; set; }
        public Parametro VAL_PID_32_B { get; set; }
        public Parametro VAL_PID_33_A { get; set; }
        /// <summary>
        /// Suffixes 34 through 3B return to four entries each, A to D, giving 32 properties in this
        /// run.
        /// </summary>
        public Parametro VAL_PID_34_A { get; set; }
        public Parametro VAL_PID_34_B { get; set; }
        public Parametro VAL_PID_34_C { get; set; }
        public Parametro VAL_PID_34_D { get; set; }
        public Parametro VAL_PID_35_A { get; set; }
        public Parametro VAL_PID_35_B { get; set; }
        public Parametro VAL_PID_35_C { get; set; }
        public Parametro VAL_PID_35_D { get; set; }
        public Parametro VAL_PID_36_A { get; set; }
        public Parametro VAL_PID_36_B { get; set; }
        public Parametro VAL_PID_36_C { get; set; }
        public Parametro VAL_PID_36_D { get; set; }
        public Parametro VAL_PID_37_A { get; set; }
        public Parametro VAL_PID_37_B { get; set; }
        public Parametro VAL_PID_37_C { get; set; }
        public Parametro VAL_PID_37_D { get; set; }
        public Parametro VAL_PID_38_A { get; set; }
        public Parametro VAL_PID_38_B { get; set; }
        public Parametro VAL_PID_38_C { get; set; }
        public Parametro VAL_PID_38_D { get; set; }
        public Parametro VAL_PID_39_A { get; set; }
        public Parametro VAL_PID_39_B { get; set; }
        public Parametro VAL_PID_39_C { get; set; }
        public Parametro VAL_PID_39_D { get; set; }
        public Parametro VAL_PID_3A_A { get; set; }
        public Parametro VAL_PID_3A_B { get; set; }
        public Parametro VAL_PID_3A_C { get; set; }
        public Parametro VAL_PID_3A_D { get; set; }
        public Parametro VAL_PID_3B_A { get; set; }
        public Parametro VAL_PID_3B_B { get; set; }
        public Parametro VAL_PID_3B_C { get; set; }
        public Parametro VAL_PID_3B_D { get; set; }
        /// <summary>
        /// Suffixes 3C through 3F have two entries each, A and B.
        /// </summary>
        public Parametro VAL_PID_3C_A { get; set; }
        public Parametro VAL_PID_3C_B { get; set; }
        public Parametro VAL_PID_3D_A { get; set; }
        public Parametro VAL_PID_3D_B { get; set; }
        public Parametro VAL_PID_3E_A { get; set; }
        public Parametro VAL_PID_3E_B { get; set; }
        public Parametro VAL_PID_3F_A { get; set; }
        public Parametro VAL_PID_3F_B { get; set; }
        /// <summary>
        /// VAL_PID_0C_A stands after 3F, out of the ascending suffix order, and has a single A
        /// entry; its position changes nothing, since each auto-property is independent of the
        /// others.
        /// </summary>
        public Parametro VAL_PID_0C_A { get; set; }
        /// <summary>
        /// Seven TEMPOINIETTATA_ entries numbered from 1 to 7, unlike the ANA_IN_ family below,
        /// which starts at 0.
        /// </summary>
        public Parametro TEMPOINIETTATA_1 { get; set; }
        public Parametro TEMPOINIETTATA_2 { get; set; }
        public Parametro TEMPOINIETTATA_3 { get; set; }
        public Parametro TEMPOINIETTATA_4 { get; set; }
        public Parametro TEMPOINIETTATA_5 { get; set; }
        public Parametro TEMPOINIETTATA_6 { get; set; }
        public Parametro TEMPOINIETTATA_7 { get; set; }
        /// <summary>
        /// From here to the ANA_IN_ run the properties stand alone, with no numbered family tying
        /// them together.
        /// </summary>
        public Parametro SOHWDMEMADC { get; set; }
        public Parametro SOHWDDMA { get; set; }
        public Parametro ABILDMAEXTSTART { get; set; }
        public Parametro DIVMAPPAPRINC { get; set; }
        public Parametro TEMPOSTARTFINEGAS { get; set; }
        public Parametro TEMPOFGASSOUND { get; set; }
        public Parametro MINBENZTEMPSELECT { get; set; }
        public Parametro ABIL_CIL_FUEL_PORT { get; set; }
        public Parametro ABIL_EMU_LEVEL_GAS { get; set; }
        public Parametro TIME_RETRO_TEMP { get; set; }
        public Parametro ABIL_FLEET_MANAGEMENT { get; set; }
        public Parametro ADC_OFFSET_LAMBDA_IN { get; set; }
        public Parametro ADC_OFFSET_LAMBDA_OUT { get; set; }
        /// <summary>
        /// Eight ANA_IN_ entries indexed 0 to 7, so an index n maps to ANA_IN_n with no offset,
        /// whereas TEMPOINIETTATA_ index n sits at n starting from 1.
        /// </summary>
        public Parametro ANA_IN_0 { get; set; }
        public Parametro ANA_IN_1 { get; set; }
        public Parametro ANA_IN_2 { get; set; }
        public Parametro ANA_IN_3 { get; set; }
        public Parametro ANA_IN_4 { get; set; }
        public Parametro ANA_IN_5 { get; set; }
        public Parametro ANA_IN_6 { get; set; }
        public Parametro ANA_IN_7 { get; set; }
        public Parametro DISABLE_ERR_SHOW_PETROL { get; set; }
        public Parametro ONLY_SUM_OBD_FUEL_TRIMS { get; set; }
        public Parametro LAMBDAOUT1 { get; set; }
        public Parametro LAMBDAOUT2 { get; set; }
        public Parametro NUM_ALIGN_LINE { get; set; }
        public Parametro SOH_RPM_ACC_COMP { get; set; }
        public Parametro USE_ABSOLUTE_PRESSURE_COMP { get; set; }
        public Parametro EXP_MEMO_DIFF_MAP { get; set; }
        public Parametro EXP_MEMO_MAP_IN1 { get; set; }
        public Parametro PRESS_GAS_ABS { get; set; }
        public Parametro SOH_SAFETY_PRESSURE_MB { get; set; }
        public Parametro CICLI_EG_OFF { get; set; }
        /// <summary>
        /// The ANASIM_IN_INPUT_ entries are declared 1, 2 and 4 here, with 3 declared after the
        /// FEED_DAC run.
        /// </summary>
        public Parametro ANASIM_IN_KEY { get; set; }
        public Parametro ANASIM_IN_KEY_EXT { get; set; }
        public Parametro ANASIM_IN_INPUT_1 { get; set; }
        public Parametro ANASIM_IN_INPUT_2 { get; set; }
        public Parametro ANASIM_IN_INPUT_4 { get; set; }
        /// <summary>
        /// Twelve ANASIM_IN_FEED_DAC_ entries declared in descending order from 12 down to 01, with
        /// two-digit zero-padded numbers, unlike the single-digit INPUT numbers.
        /// </summary>
        public Parametro ANASIM_IN_FEED_DAC_12 { get; set; }
        public Parametro ANASIM_IN_FEED_DAC_11 { get; set; }
        public Parametro ANASIM_IN_FEED_DAC_10 { get; set; }
        public Parametro ANASIM_IN_FEED_DAC_09 { get; set; }
        public Parametro ANASIM_IN_FEED_DAC_08 { get; set; }
        public Parametro ANASIM_IN_FEED_DAC_07 { get; set; }
        public Parametro ANASIM_IN_FEED_DAC_06 { get; set; }
        public Parametro ANASIM_IN_FEED_DAC_05 { get; set; }
        public Parametro ANASIM_IN_FEED_DAC_04 { get; set; }
        public Parametro ANASIM_IN_FEED_DAC_03 { get; set; }
        public Parametro ANASIM_IN_FEED_DAC_02 { get; set; }
        public Parametro ANASIM_IN_FEED_DAC_01 { get; set; }
        /// <summary>
        /// ANASIM_IN_INPUT_3 completes the INPUT family 1 to 4 despite being declared apart from
        /// the other three.
        /// </summary>
        public Parametro ANASIM_IN_INPUT_3 { get; set; }
        public Parametro DELAYSYNCRPM { get; set; }
        public Parametro ENABLESYNCRPM { get; set; }
        public Parametro ANASIM_PETROLPRESSURE_POS { get; set; }
        public Parametro ANASIM_PETROLPRESSURE_NEG { get; set; }
        /// <summary>
        /// The ANASIM_FREE_ entries begin at 10 and run to 12, three in all, with no lower numbers
        /// declared in this family.
        /// </summary>
        public Parametro ANASIM_FREE_10 { get; set; }
        public Parametro ANASIM_FREE_11 { get; set; }
        public Parametro ANASIM_FREE_12 { get; set; }
        /// <summary>
        /// Sixteen MCU_UID_ entries, zero-padded from 00 to 15, so an index n maps to MCU_UID_
        /// followed by n written with two digits, for example 7 to MCU_UID_07.
        /// </summary>
        public Parametro MCU_UID_00 { get; set; }
        public Parametro MCU_UID_01 { get; set; }
        public Parametro MCU_UID_02 { get; set; }
        public Parametro MCU_UID_03 { get; set; }
        public Parametro MCU_UID_04 { get; set; }
        public Parametro MCU_UID_05 { get; set; }
        public Parametro MCU_UID_06 { get; set; }
        public Parametro MCU_UID_07 { get; set; }
        public Parametro MCU_UID_08 { get; set; }
        public Parametro MCU_UID_09 { get; set; }
        public Parametro MCU_UID_10 { get; set; }
        public Parametro MCU_UID_11 { get; set; }
        public Parametro MCU_UID_12 { get; set; }
        public Parametro MCU_UID_13 { get; set; }
        public Parametro MCU_UID_14 { get; set; }
        public Parametro MCU_UID_15 { get; set; }
        /// <summary>
        /// Three MCU_ST_ entries sit between the UID run and the FW_LD_ block.
        /// </summary>
        public Parametro MCU_ST_FLASH_PROTECTION { get; set; }
        public Parametro MCU_ST_APP_PRESENT { get; set; }
        public Parametro MCU_ST_APP_ACTIVE { get; set; }
        /// <summary>
        /// FW_LD_ version and date parts are separate properties; the month is declared after the
        /// name run, apart from day and year, so code that gathers a full date has to read all
        /// three.
        /// </summary>
        public Parametro FW_LD_VER_MAJOR { get; set; }
        public Parametro FW_LD_VER_MINOR { get; set; }
        public Parametro FW_LD_DATE_DAY { get; set; }
        public Parametro FW_LD_DATE_YEAR { get; set; }
        /// <summary>
        /// Thirty-two FW_LD_NAME_ entries indexed 00 to 31 with two-digit padding, one property per
        /// position, so a name of that length is spread across 32 independent properties.
        /// </summary>
        public Parametro FW_LD_NAME_00 { get; set; }
        public Parametro FW_LD_NAME_01 { get; set; }
        public Parametro FW_LD_NAME_02 { get; set; }
        public Parametro FW_LD_NAME_03 { get; set; }
        public Parametro FW_LD_NAME_04 { get; set; }
        public Parametro FW_LD_NAME_05 { get; set; }
        public Parametro FW_LD_NAME_06 { get; set; }
        public Parametro FW_LD_NAME_07 { get; set; }
        public Parametro FW_LD_NAME_08 { get; set; }
        public Parametro FW_LD_NAME_09 { get; set; }
        public Parametro FW_LD_NAME_10 { get; set; }
        public Parametro FW_LD_NAME_11 { get; set; }
        public Parametro FW_LD_NAME_12 { get; set; }
        public Parametro FW_LD_NAME_13 { get; set; }
        public Parametro FW_LD_NAME_14 { get; set; }
        public Parametro FW_LD_NAME_15 { get; set; }
        public Parametro FW_LD_NAME_16 { get; set; }
        public Parametro FW_LD_NAME_17 { get; set; }
        public Parametro FW_LD_NAME_18 { get; set; }
        public Parametro FW_LD_NAME_19 { get; set; }
        public Parametro FW_LD_NAME_20 { get; set; }
        public Parametro FW_LD_NAME_21 { get; set; }
        public Parametro FW_LD_NAME_22 { get; set; }
        public Parametro FW_LD_NAME_23 { get; set; }
        public Parametro FW_LD_NAME_24 { get; set; }
        public Parametro FW_LD_NAME_25 { get; set; }
        public Parametro FW_LD_NAME_26 { get; set; }
        public Parametro FW_LD_NAME_27 { get; set; }
        public Parametro FW_LD_NAME_28 { get; set; }
        public Parametro FW_LD_NAME_29 { get; set; }
        public Parametro FW_LD_NAME_30 { get; set; }
        public Parametro FW_LD_NAME_31 { get; set; }
        /// <summary>
        /// FW_LD_DATE_MONTH belongs with FW_LD_DATE_DAY and FW_LD_DATE_YEAR above, although it is
        /// declared separately.
        /// </summary>
        public Parametro FW_LD_DATE_MONTH { get; set; }
        public Parametro DISABLE_DET_COINC_INJB { get; set; }
        public Parametro DISABLE_LOW_INJB_LIMIT { get; set; }
        public Parametro THR_MAP_LOW_INJ_LIMIT { get; set; }
        public Parametro THR_RPM_LOW_INJ_LIMIT { get; set; }
        /// <summary>
        /// INJ_LIMIT_LOW and INJ_LIMIT_HIGH are independent properties; nothing here keeps the low
        /// value at or below the high one.
        /// </summary>
        public Parametro INJ_LIMIT_LOW { get; set; }
        public Parametro INJ_LIMIT_HIGH { get; set; }
        public Parametro DISABLE_LATCH { get; set; }
        /// <summary>
        /// ERRMEM14 and ERRSTATUS14 form a single numbered pair with no other numbers in their
        /// family declared here.
        /// </summary>
        public Parametro ERRMEM14 { get; set; }
        public Parametro ERRSTATUS14 { get; set; }
        public Parametro RIT_COMM_FIX_COUNTER { get; set; }
        /// <summary>
        /// FREE_BIT and FREE_BYTE close the list as plain stand-alone properties like the rest.
        /// </summary>
        public Parametro FREE_BIT { get; set; }
        public Parametro FREE_BYTE { get; set; }
    }
}
