/*
 * Declares 422 public Parametro properties on the view model. They fall into groups by naming
 * pattern only: single values, numbered runs, four fixed-layout records and two grids indexed by
 * row and column. Every one is an auto-property with a public getter and setter, no initializer,
 * no validation and no change notification. So each starts at default(Parametro) and holds
 * whatever instance was last assigned to it. Nothing here links one property to another or
 * requires the assignments to happen in a particular order. The System.ComponentModel import
 * supplies the INotifyPropertyChanged interface named on the class declaration.
 */
using System.ComponentModel;

namespace Seltefen
{
    public partial class ViewModelOne : INotifyPropertyChanged
    {
        /// <summary>
        /// The first eleven properties share the FRZ_ prefix and are plain, unindexed values. Since
        /// the setters raise nothing, code that replaces one of these instances after a view has
        /// read it must announce the change itself if the view is to notice.
        /// </summary>
        public Parametro FRZ_INDEXERR { get; set; }
        /// <summary>
        /// FRZ_RPMTAB and FRZ_INJONTAB are single properties, not runs. Any table-like content
        /// lives inside the Parametro instance they hold, not in extra properties here.
        /// </summary>
        public Parametro FRZ_RPMTAB { get; set; }
        public Parametro FRZ_INJONTAB { get; set; }
        /// <summary>
        /// FRZ_LAMBOUT and FRZ_LAMBOUT2 differ only by the trailing 2. Code that builds these names
        /// from pieces must keep that suffix exact, because a missing or extra character resolves
        /// to no property at all.
        /// </summary>
        public Parametro FRZ_LAMBOUT { get; set; }
        public Parametro FRZ_LAMBOUT2 { get; set; }
        /// <summary>
        /// Five consecutive properties end in _MASK: MINPWR, MAXPWR, C_OFF, EV2 and EV1. EV2 is
        /// declared before EV1, so declaration order does not follow the numbers in the names.
        /// </summary>
        public Parametro FRZ_MINPWR_MASK { get; set; }
        public Parametro FRZ_MAXPWR_MASK { get; set; }
        public Parametro FRZ_C_OFF_MASK { get; set; }
        public Parametro FRZ_EV2_MASK { get; set; }
        public Parametro FRZ_EV1_MASK { get; set; }
        /// <summary>
        /// FRZ_VK_MASK closes the FRZ_ block. Adding a further FRZ_ property means only another
        /// auto-property line, since nothing here enumerates the block.
        /// </summary>
        public Parametro FRZ_VK_MASK { get; set; }
        /// <summary>
        /// LAMBDA2 stands alone among these properties: no LAMBDA or LAMBDA1 is declared in this
        /// set. So the 2 is part of the name, not an index into a run.
        /// </summary>
        public Parametro LAMBDA2 { get; set; }
        /// <summary>
        /// The DIAGRES run is numbered 01 to 08, starting at one. A loop with i from 0 to 7
        /// therefore needs i + 1 formatted as two digits. For example, i = 0 gives "DIAGRES01",
        /// while formatting i directly would ask for "DIAGRES00", which is not declared.
        /// </summary>
        public Parametro DIAGRES01 { get; set; }
        public Parametro DIAGRES02 { get; set; }
        public Parametro DIAGRES03 { get; set; }
        public Parametro DIAGRES04 { get; set; }
        /// <summary>
        /// DIAGRES05 sits in the middle of the run. Every DIAGRES name uses a two-digit suffix, so
        /// "DIAGRES5" would not match any property.
        /// </summary>
        public Parametro DIAGRES05 { get; set; }
        public Parametro DIAGRES06 { get; set; }
        public Parametro DIAGRES07 { get; set; }
        /// <summary>
        /// DIAGRES08 is the last of eight DIAGRES properties. Extending the run means adding
        /// DIAGRES09 with the same two-digit padding.
        /// </summary>
        public Parametro DIAGRES08 { get; set; }
        /// <summary>
        /// BANCATE_CIL_0 carries an index suffix but is the only member of its pattern here. Code
        /// that asks for BANCATE_CIL_1 or higher will find no property of that name in this set.
        /// </summary>
        public Parametro BANCATE_CIL_0 { get; set; }
        /// <summary>
        /// The eight DATICOLLAUDO_ properties are scalar values with no index suffix, unlike the
        /// DATIINST records that follow. Each is assigned and read on its own.
        /// </summary>
        public Parametro DATICOLLAUDO_SNLOTTO { get; set; }
        public Parametro DATICOLLAUDO_LOTTO { get; set; }
        public Parametro DATICOLLAUDO_WEEK { get; set; }
        /// <summary>
        /// DATICOLLAUDO_YEAR2000 has digits inside the name rather than as an index. Pattern-based
        /// parsing of trailing digits would wrongly read 2000 as an index.
        /// </summary>
        public Parametro DATICOLLAUDO_YEAR2000 { get; set; }
        public Parametro DATICOLLAUDO_CUSTOMERCODE { get; set; }
        public Parametro DATICOLLAUDO_SLCODE { get; set; }
        public Parametro DATICOLLAUDO_NCIL { get; set; }
        /// <summary>
        /// DATICOLLAUDO_CFGHW ends the DATICOLLAUDO_ group. Nothing in these setters relates its
        /// value to DATICOLLAUDO_NCIL or any other member of the group.
        /// </summary>
        public Parametro DATICOLLAUDO_CFGHW { get; set; }
        /// <summary>
        /// Record 00 of four DATIINST records, numbered 00 to 03. Each record has 15 properties in
        /// the same order: PCCODE_nn_0 through PCCODE_nn_7, then YEAR, MONTH, DAY, HOUR, MIN, TYPE
        /// and CHK. The record number uses two digits, but the PCCODE position uses one. For
        /// example, record 2, position 5 is DATIINST_PCCODE_02_5, not DATIINST_PCCODE_02_05.
        /// </summary>
        public Parametro DATIINST_PCCODE_00_0 { get; set; }
        public Parametro DATIINST_PCCODE_00_1 { get; set; }
        public Parametro DATIINST_PCCODE_00_2 { get; set; }
        public Parametro DATIINST_PCCODE_00_3 { get; set; }
        public Parametro DATIINST_PCCODE_00_4 { get; set; }
        public Parametro DATIINST_PCCODE_00_5 { get; set; }
        public Parametro DATIINST_PCCODE_00_6 { get; set; }
        /// <summary>
        /// PCCODE position 7 is the last of eight (0 to 7). A position of 8 or more resolves to no
        /// property.
        /// </summary>
        public Parametro DATIINST_PCCODE_00_7 { get; set; }
        /// <summary>
        /// Year, month, day, hour and minute are held as five separate properties rather than one
        /// combined value. The setters do no range or calendar check, so a combination such as a
        /// thirty-first day in a thirty-day month is accepted here as given.
        /// </summary>
        public Parametro DATIINST_YEAR_00 { get; set; }
        public Parametro DATIINST_MONTH_00 { get; set; }
        public Parametro DATIINST_DAY_00 { get; set; }
        public Parametro DATIINST_HOUR_00 { get; set; }
        public Parametro DATIINST_MIN_00 { get; set; }
        /// <summary>
        /// TYPE is the last data field before CHK in each record. The field order is the same in
        /// all four records.
        /// </summary>
        public Parametro DATIINST_TYPE_00 { get; set; }
        /// <summary>
        /// CHK is stored in its own property like every other field. Assigning any other field of
        /// record 00 does not touch or recompute it, so code that changes a field must update CHK
        /// itself if the two are meant to agree.
        /// </summary>
        public Parametro DATIINST_CHK_00 { get; set; }
        /// <summary>
        /// Record 01 repeats the record-00 layout field for field. Keeping the four records
        /// parallel means adding or removing a field in all of them together, or per-record code
        /// that expects 15 fields will break.
        /// </summary>
        public Parametro DATIINST_PCCODE_01_0 { get; set; }
        public Parametro DATIINST_PCCODE_01_1 { get; set; }
        public Parametro DATIINST_PCCODE_01_2 { get; set; }
        public Parametro DATIINST_PCCODE_01_3 { get; set; }
        public Parametro DATIINST_PCCODE_01_4 { get; set; }
        public Parametro DATIINST_PCCODE_01_5 { get; set; }
        public Parametro DATIINST_PCCODE_01_6 { get; set; }
        public Parametro DATIINST_PCCODE_01_7 { get; set; }
        /// <summary>
        /// Record 01's date fields carry the suffix _01 directly after the field name (YEAR_01),
        /// while its PCCODE fields carry the record number before the position (PCCODE_01_3). The
        /// two kinds of name need different formats.
        /// </summary>
        public Parametro DATIINST_YEAR_01 { get; set; }
        public Parametro DATIINST_MONTH_01 { get; set; }
        public Parametro DATIINST_DAY_01 { get; set; }
        public Parametro DATIINST_HOUR_01 { get; set; }
        public Parametro DATIINST_MIN_01 { get; set; }
        public Parametro DATIINST_TYPE_01 { get; set; }
        /// <summary>
        /// DATIINST_CHK_01 closes record 01. As with record 00, it is not kept in step with the
        /// record's other fields by these setters.
        /// </summary>
        public Parametro DATIINST_CHK_01 { get; set; }
        /// <summary>
        /// Record 02 repeats the same 15-property layout. Its first property sits 30 places after
        /// DATIINST_PCCODE_00_0 in declaration order, which is 2 × 15.
        /// </summary>
        public Parametro DATIINST_PCCODE_02_0 { get; set; }
        public Parametro DATIINST_PCCODE_02_1 { get; set; }
        public Parametro DATIINST_PCCODE_02_2 { get; set; }
        public Parametro DATIINST_PCCODE_02_3 { get; set; }
        public Parametro DATIINST_PCCODE_02_4 { get; set; }
        public Parametro DATIINST_PCCODE_02_5 { get; set; }
        public Parametro DATIINST_PCCODE_02_6 { get; set; }
        public Parametro DATIINST_PCCODE_02_7 { get; set; }
        /// <summary>
        /// DATIINST_YEAR_02 is the first non-PCCODE field of record 02, following its eight PCCODE
        /// positions.
        /// </summary>
        public Parametro DATIINST_YEAR_02 { get; set; }
        public Parametro DATIINST_MONTH_02 { get; set; }
        public Parametro DATIINST_DAY_02 { get; set; }
        public Parametro DATIINST_HOUR_02 { get; set; }
        public Parametro DATIINST_MIN_02 { get; set; }
        public Parametro DATIINST_TYPE_02 { get; set; }
        public Parametro DATIINST_CHK_02 { get; set; }
        /// <summary>
        /// Record 03 is the last record. A record index of 04 or more has no matching property in
        /// this set.
        /// </summary>
        public Parametro DATIINST_PCCODE_03_0 { get; set; }
        public Parametro DATIINST_PCCODE_03_1 { get; set; }
        public Parametro DATIINST_PCCODE_03_2 { get; set; }
        public Parametro DATIINST_PCCODE_03_3 { get; set; }
        public Parametro DATIINST_PCCODE_03_4 { get; set; }
        public Parametro DATIINST_PCCODE_03_5 { get; set; }
        public Parametro DATIINST_PCCODE_03_6 { get; set; }
        public Parametro DATIINST_PCCODE_03_7 { get; set; }
        public Parametro DATIINST_YEAR_03 { get; set; }
        public Parametro DATIINST_MONTH_03 { get; set; }
        public Parametro DATIINST_DAY_03 { get; set; }
        public Parametro DATIINST_HOUR_03 { get; set; }
        public Parametro DATIINST_MIN_03 { get; set; }
        public Parametro DATIINST_TYPE_03 { get; set; }
        /// <summary>
        /// DATIINST_CHK_03 is the final DATIINST property. Across the four records there are 60
        /// properties.
        /// </summary>
        public Parametro DATIINST_CHK_03 { get; set; }
        /// <summary>
        /// The MRISMAPEN grid has 15 rows numbered 00 to 14 and 16 columns numbered 00 to 15,
        /// giving 240 properties. Both indices use two digits, as in MRISMAPEN{row:D2}_{col:D2}.
        /// Within the grid, row r, column c is at offset 16 × r + c from MRISMAPEN00_00 in
        /// declaration order. For example, row 3, column 7 is offset 55, which is MRISMAPEN03_07.
        /// </summary>
        public Parametro MRISMAPEN00_00 { get; set; }
        public Parametro MRISMAPEN00_01 { get; set; }
        public Parametro MRISMAPEN00_02 { get; set; }
        public Parametro MRISMAPEN00_03 { get; set; }
        public Parametro MRISMAPEN00_04 { get; set; }
        public Parametro MRISMAPEN00_05 { get; set; }
        public Parametro MRISMAPEN00_06 { get; set; }
        public Parametro MRISMAPEN00_07 { get; set; }
        public Parametro MRISMAPEN00_08 { get; set; }
        public Parametro MRISMAPEN00_09 { get; set; }
        public Parametro MRISMAPEN00_10 { get; set; }
        public Parametro MRISMAPEN00_11 { get; set; }
        public Parametro MRISMAPEN00_12 { get; set; }
        public Parametro MRISMAPEN00_13 { get; set; }
        public Parametro MRISMAPEN00_14 { get; set; }
        public Parametro MRISMAPEN00_15 { get; set; }
        /// <summary>
        /// Row 01 begins here, 16 properties after row 00. Every MRISMAPEN row has the full 16
        /// columns, 00 through 15.
        /// </summary>
        public Parametro MRISMAPEN01_00 { get; set; }
        public Parametro MRISMAPEN01_01 { get; set; }
        public Parametro MRISMAPEN01_02 { get; set; }
        public Parametro MRISMAPEN01_03 { get; set; }
        public Parametro MRISMAPEN01_04 { get; set; }
        public Parametro MRISMAPEN01_05 { get; set; }
        public Parametro MRISMAPEN01_06 { get; set; }
        public Parametro MRISMAPEN01_07 { get; set; }
        public Parametro MRISMAPEN01_08 { get; set; }
        public Parametro MRISMAPEN01_09 { get; set; }
        public Parametro MRISMAPEN01_10 { get; set; }
        public Parametro MRISMAPEN01_11 { get; set; }
        public Parametro MRISMAPEN01_12 { get; set; }
        public Parametro MRISMAPEN01_13 { get; set; }
        public Parametro MRISMAPEN01_14 { get; set; }
        public Parametro MRISMAPEN01_15 { get; set; }
        public Parametro MRISMAPEN02_00 { get; set; }
        public Parametro MRISMAPEN02_01 { get; set; }
        public Parametro MRISMAPEN02_02 { get; set; }
        public Parametro MRISMAPEN02_03 { get; set; }
        public Parametro MRISMAPEN02_04 { get; set; }
        public Parametro MRISMAPEN02_05 { get; set; }
        public Parametro MRISMAPEN02_06 { get; set; }
        public Parametro MRISMAPEN02_07 { get; set; }
        public Parametro MRISMAPEN02_08 { get; set; }
        public Parametro MRISMAPEN02_09 { get; set; }
        public Parametro MRISMAPEN02_10 { get; set; }
        public Parametro MRISMAPEN02_11 { get; set; }
        public Parametro MRISMAPEN02_12 { get; set; }
        public Parametro MRISMAPEN02_13 { get; set; }
        public Parametro MRISMAPEN02_14 { get; set; }
        public Parametro MRISMAPEN02_15 { get; set; }
        public Parametro MRISMAPEN03_00 { get; set; }
        public Parametro MRISMAPEN03_01 { get; set; }
        public Parametro MRISMAPEN03_02 { get; set; }
        public Parametro MRISMAPEN03_03 { get; set; }
        public Parametro MRISMAPEN03_04 { get; set; }
        public Parametro MRISMAPEN03_05 { get; set; }
        public Parametro MRISMAPEN03_06 { get; set; }
        /// <summary>
        /// MRISMAPEN03_07 is the offset-55 cell from the worked example in the grid header comment,
        /// 16 × 3 + 7.
        /// </summary>
        public Parametro MRISMAPEN03_07 { get; set; }
        public Parametro MRISMAPEN03_08 { get; set; }
        public Parametro MRISMAPEN03_09 { get; set; }
        public Parametro MRISMAPEN03_10 { get; set; }
        public Parametro MRISMAPEN03_11 { get; set; }
        public Parametro MRISMAPEN03_12 { get; set; }
        public Parametro MRISMAPEN03_13 { get; set; }
        public Parametro MRISMAPEN03_14 { get; set; }
        public Parametro MRISMAPEN03_15 { get; set; }
        public Parametro MRISMAPEN04_00 { get; set; }
        public Parametro MRISMAPEN04_01 { get; set; }
        public Parametro MRISMAPEN04_02 { get; set; }
        public Parametro MRISMAPEN04_03 { get; set; }
        public Parametro MRISMAPEN04_04 { get; set; }
        public Parametro MRISMAPEN04_05 { get; set; }
        public Parametro MRISMAPEN04_06 { get; set; }
        public Parametro MRISMAPEN04_07 { get; set; }
        public Parametro MRISMAPEN04_08 { get; set; }
        public Parametro MRISMAPEN04_09 { get; set; }
        public Parametro MRISMAPEN04_10 { get; set; }
        public Parametro MRISMAPEN04_11 { get; set; }
        public Parametro MRISMAPEN04_12 { get; set; }
        public Parametro MRISMAPEN04_13 { get; set; }
        public Parametro MRISMAPEN04_14 { get; set; }
        public Parametro MRISMAPEN04_15 { get; set; }
        public Parametro MRISMAPEN05_00 { get; set; }
        public Parametro MRISMAPEN05_01 { get; set; }
        public Parametro MRISMAPEN05_02 { get; set; }
        public Parametro MRISMAPEN05_03 { get; set; }
        public Parametro MRISMAPEN05_04 { get; set; }
        public Parametro MRISMAPEN05_05 { get; set; }
        public Parametro MRISMAPEN05_06 { get; set; }
        public Parametro MRISMAPEN05_07 { get; set; }
        public Parametro MRISMAPEN05_08 { get; set; }
        public Parametro MRISMAPEN05_09 { get; set; }
        public Parametro MRISMAPEN05_10 { get; set; }
        public Parametro MRISMAPEN05_11 { get; set; }
        public Parametro MRISMAPEN05_12 { get; set; }
        public Parametro MRISMAPEN05_13 { get; set; }
        public Parametro MRISMAPEN05_14 { get; set; }
        public Parametro MRISMAPEN05_15 { get; set; }
        public Parametro MRISMAPEN06_00 { get; set; }
        public Parametro MRISMAPEN06_01 { get; set; }
        public Parametro MRISMAPEN06_02 { get; set; }
        public Parametro MRISMAPEN06_03 { get; set; }
        public Parametro MRISMAPEN06_04 { get; set; }
        public Parametro MRISMAPEN06_05 { get; set; }
        public Parametro MRISMAPEN06_06 { get; set; }
        public Parametro MRISMAPEN06_07 { get; set; }
        public Parametro MRISMAPEN06_08 { get; set; }
        public Parametro MRISMAPEN06_09 { get; set; }
        public Parametro MRISMAPEN06_10 { get; set; }
        public Parametro MRISMAPEN06_11 { get; set; }
        public Parametro MRISMAPEN06_12 { get; set; }
        public Parametro MRISMAPEN06_13 { get; set; }
        public Parametro MRISMAPEN06_14 { get; set; }
        public Parametro MRISMAPEN06_15 { get; set; }
        /// <summary>
        /// Row 07 is the middle row of the 15. Each row's columns are declared in ascending order,
        /// so declaration order matches row-major order throughout the grid.
        /// </summary>
        public Parametro MRISMAPEN07_00 { get; set; }
        public Parametro MRISMAPEN07_01 { get; set; }
        public Parametro MRISMAPEN07_02 { get; set; }
        public Parametro MRISMAPEN07_03 { get; set; }
        public Parametro MRISMAPEN07_04 { get; set; }
        public Parametro MRISMAPEN07_05 { get; set; }
        public Parametro MRISMAPEN07_06 { get; set; }
        public Parametro MRISMAPEN07_07 { get; set; }
        public Parametro MRISMAPEN07_08 { get; set; }
        public Parametro MRISMAPEN07_09 { get; set; }
        public Parametro MRISMAPEN07_10 { get; set; }
        public Parametro MRISMAPEN07_11 { get; set; }
        public Parametro MRISMAPEN07_12 { get; set; }
        public Parametro MRISMAPEN07_13 { get; set; }
        public Parametro MRISMAPEN07_14 { get; set; }
        public Parametro MRISMAPEN07_15 { get; set; }
        public Parametro MRISMAPEN08_00 { get; set; }
        public Parametro MRISMAPEN08_01 { get; set; }
        public Parametro MRISMAPEN08_02 { get; set; }
        public Parametro MRISMAPEN08_03 { get; set; }
        public Parametro MRISMAPEN08_04 { get; set; }
        public Parametro MRISMAPEN08_05 { get; set; }
        public Parametro MRISMAPEN08_06 { get; set; }
        public Parametro MRISMAPEN08_07 { get; set; }
        public Parametro MRISMAPEN08_08 { get; set; }
        public Parametro MRISMAPEN08_09 { get; set; }
        public Parametro MRISMAPEN08_10 { get; set; }
        public Parametro MRISMAPEN08_11 { get; set; }
        public Parametro MRISMAPEN08_12 { get; set; }
        public Parametro MRISMAPEN08_13 { get; set; }
        public Parametro MRISMAPEN08_14 { get; set; }
        public Parametro MRISMAPEN08_15 { get; set; }
        public Parametro MRISMAPEN09_00 { get; set; }
        public Parametro MRISMAPEN09_01 { get; set; }
        public Parametro MRISMAPEN09_02 { get; set; }
        public Parametro MRISMAPEN09_03 { get; set; }
        public Parametro MRISMAPEN09_04 { get; set; }
        public Parametro MRISMAPEN09_05 { get; set; }
        public Parametro MRISMAPEN09_06 { get; set; }
        public Parametro MRISMAPEN09_07 { get; set; }
        public Parametro MRISMAPEN09_08 { get; set; }
        /// <summary>
        /// MRISMAPEN09_09 shows why padding matters. Formatting row 9 and column 9 without padding
        /// gives "MRISMAPEN9_9", which is not a declared name.
        /// </summary>
        public Parametro MRISMAPEN09_09 { get; set; }
        public Parametro MRISMAPEN09_10 { get; set; }
        public Parametro MRISMAPEN09_11 { get; set; }
        public Parametro MRISMAPEN09_12 { get; set; }
        public Parametro MRISMAPEN09_13 { get; set; }
        public Parametro MRISMAPEN09_14 { get; set; }
        public Parametro MRISMAPEN09_15 { get; set; }
        /// <summary>
        /// From row 10 onward the row number is naturally two digits. The same D2 format therefore
        /// works for all rows, 00 to 14.
        /// </summary>
        public Parametro MRISMAPEN10_00 { get; set; }
        public Parametro MRISMAPEN10_01 { get; set; }
        public Parametro MRISMAPEN10_02 { get; set; }
        public Parametro MRISMAPEN10_03 { get; set; }
        public Parametro MRISMAPEN10_04 { get; set; }
        public Parametro MRISMAPEN10_05 { get; set; }
        public Parametro MRISMAPEN10_06 { get; set; }
        public Parametro MRISMAPEN10_07 { get; set; }
        public Parametro MRISMAPEN10_08 { get; set; }
        public Parametro MRISMAPEN10_09 { get; set; }
        public Parametro MRISMAPEN10_10 { get; set; }
        public Parametro MRISMAPEN10_11 { get; set; }
        public Parametro MRISMAPEN10_12 { get; set; }
        public Parametro MRISMAPEN10_13 { get; set; }
        public Parametro MRISMAPEN10_14 { get; set; }
        public Parametro MRISMAPEN10_15 { get; set; }
        public Parametro MRISMAPEN11_00 { get; set; }
        public Parametro MRISMAPEN11_01 { get; set; }
        public Parametro MRISMAPEN11_02 { get; set; }
        public Parametro MRISMAPEN11_03 { get; set; }
        public Parametro MRISMAPEN11_04 { get; set; }
        public Parametro MRISMAPEN11_05 { get; set; }
        public Parametro MRISMAPEN11_06 { get; set; }
        public Parametro MRISMAPEN11_07 { get; set; }
        public Parametro MRISMAPEN11_08 { get; set; }
        public Parametro MRISMAPEN11_09 { get; set; }
        public Parametro MRISMAPEN11_10 { get; set; }
        public Parametro MRISMAPEN11_11 { get; set; }
        public Parametro MRISMAPEN11_12 { get; set; }
        public Parametro MRISMAPEN11_13 { get; set; }
        public Parametro MRISMAPEN11_14 { get; set; }
        public Parametro MRISMAPEN11_15 { get; set; }
        public Parametro MRISMAPEN12_00 { get; set; }
        public Parametro MRISMAPEN12_01 { get; set; }
        public Parametro MRISMAPEN12_02 { get; set; }
        public Parametro MRISMAPEN12_03 { get; set; }
        public Parametro MRISMAPEN12_04 { get; set; }
        public Parametro MRISMAPEN12_05 { get; set; }
        public Parametro MRISMAPEN12_06 { get; set; }
        public Parametro MRISMAPEN12_07 { get; set; }
        public Parametro MRISMAPEN12_08 { get; set; }
        public Parametro MRISMAPEN12_09 { get; set; }
        public Parametro MRISMAPEN12_10 { get; set; }
        public Parametro MRISMAPEN12_11 { get; set; }
        public Parametro MRISMAPEN12_12 { get; set; }
        public Parametro MRISMAPEN12_13 { get; set; }
        public Parametro MRISMAPEN12_14 { get; set; }
        public Parametro MRISMAPEN12_15 { get; set; }
        public Parametro MRISMAPEN13_00 { get; set; }
        public Parametro MRISMAPEN13_01 { get; set; }
        public Parametro MRISMAPEN13_02 { get; set; }
        public Parametro MRISMAPEN13_03 { get; set; }
        public Parametro MRISMAPEN13_04 { get; set; }
        public Parametro MRISMAPEN13_05 { get; set; }
        public Parametro MRISMAPEN13_06 { get; set; }
        public Parametro MRISMAPEN13_07 { get; set; }
        public Parametro MRISMAPEN13_08 { get; set; }
        public Parametro MRISMAPEN13_09 { get; set; }
        public Parametro MRISMAPEN13_10 { get; set; }
        public Parametro MRISMAPEN13_11 { get; set; }
        public Parametro MRISMAPEN13_12 { get; set; }
        public Parametro MRISMAPEN13_13 { get; set; }
        public Parametro MRISMAPEN13_14 { get; set; }
        public Parametro MRISMAPEN13_15 { get; set; }
        /// <summary>
        /// Row 14 is the last MRISMAPEN row. A row index of 15 would produce names such as
        /// MRISMAPEN15_00, which are not declared, so row loops must stop at 14.
        /// </summary>
        public Parametro MRISMAPEN14_00 { get; set; }
        public Parametro MRISMAPEN14_01 { get; set; }
        public Parametro MRISMAPEN14_02 { get; set; }
        public Parametro MRISMAPEN14_03 { get; set; }
        public Parametro MRISMAPEN14_04 { get; set; }
        public Parametro MRISMAPEN14_05 { get; set; }
        public Parametro MRISMAPEN14_06 { get; set; }
        public Parametro MRISMAPEN14_07 { get; set; }
        public Parametro MRISMAPEN14_08 { get; set; }
        public Parametro MRISMAPEN14_09 { get; set; }
        public Parametro MRISMAPEN14_10 { get; set; }
        public Parametro MRISMAPEN14_11 { get; set; }
        public Parametro MRISMAPEN14_12 { get; set; }
        public Parametro MRISMAPEN14_13 { get; set; }
        public Parametro MRISMAPEN14_14 { get; set; }
        /// <summary>
        /// MRISMAPEN14_15 is the last grid cell, offset 239, which is 16 × 14 + 15.
        /// </summary>
        public Parametro MRISMAPEN14_15 { get; set; }
        /// <summary>
        /// The MRISOBDEN grid uses the same naming, with two-digit rows, two-digit columns and 16
        /// columns per row. Its rows are numbered 00 to 05, and the total is 93 properties rather
        /// than a full rectangle.
        /// </summary>
        public Parametro MRISOBDEN00_00 { get; set; }
        public Parametro MRISOBDEN00_01 { get; set; }
        public Parametro MRISOBDEN00_02 { get; set; }
        public Parametro MRISOBDEN00_03 { get; set; }
        public Parametro MRISOBDEN00_04 { get; set; }
        public Parametro MRISOBDEN00_05 { get; set; }
        public Parametro MRISOBDEN00_06 { get; set; }
        public Parametro MRISOBDEN00_07 { get; set; }
        public Parametro MRISOBDEN00_08 { get; set; }
        public Parametro MRISOBDEN00_09 { get; set; }
        public Parametro MRISOBDEN00_10 { get; set; }
        public Parametro MRISOBDEN00_11 { get; set; }
        public Parametro MRISOBDEN00_12 { get; set; }
        public Parametro MRISOBDEN00_13 { get; set; }
        public Parametro MRISOBDEN00_14 { get; set; }
        public Parametro MRISOBDEN00_15 { get; set; }
        /// <summary>
        /// Row 01 of MRISOBDEN starts 16 properties after MRISOBDEN00_00, matching the MRISMAPEN
        /// row width.
        /// </summary>
        public Parametro MRISOBDEN01_00 { get; set; }
        public Parametro MRISOBDEN01_01 { get; set; }
        public Parametro MRISOBDEN01_02 { get; set; }
        public Parametro MRISOBDEN01_03 { get; set; }
        public Parametro MRISOBDEN01_04 { get; set; }
        public Parametro MRISOBDEN01_05 { get; set; }
        public Parametro MRISOBDEN01_06 { get; set; }
        public Parametro MRISOBDEN01_07 { get; set; }
        public Parametro MRISOBDEN01_08 { get; set; }
        public Parametro MRISOBDEN01_09 { get; set; }
        public Parametro MRISOBDEN01_10 { get; set; }
        public Parametro MRISOBDEN01_11 { get; set; }
        public Parametro MRISOBDEN01_12 { get; set; }
        public Parametro MRISOBDEN01_13 { get; set; }
        public Parametro MRISOBDEN01_14 { get; set; }
        public Parametro MRISOBDEN01_15 { get; set; }
        public Parametro MRISOBDEN02_00 { get; set; }
        public Parametro MRISOBDEN02_01 { get; set; }
        public Parametro MRISOBDEN02_02 { get; set; }
        public Parametro MRISOBDEN02_03 { get; set; }
        public Parametro MRISOBDEN02_04 { get; set; }
        public Parametro MRISOBDEN02_05 { get; set; }
        public Parametro MRISOBDEN02_06 { get; set; }
        public Parametro MRISOBDEN02_07 { get; set; }
        public Parametro MRISOBDEN02_08 { get; set; }
        public Parametro MRISOBDEN02_09 { get; set; }
        public Parametro MRISOBDEN02_10 { get; set; }
        public Parametro MRISOBDEN02_11 { get; set; }
        public Parametro MRISOBDEN02_12 { get; set; }
        public Parametro MRISOBDEN02_13 { get; set; }
        public Parametro MRISOBDEN02_14 { get; set; }
        public Parametro MRISOBDEN02_15 { get; set; }
        /// <summary>
        /// For rows 00 to 04, MRISOBDEN row r, column c sits at offset 16 × r + c from
        /// MRISOBDEN00_00. For example, row 3, column 0 is offset 48.
        /// </summary>
        public Parametro MRISOBDEN03_00 { get; set; }
        public Parametro MRISOBDEN03_01 { get; set; }
        public Parametro MRISOBDEN03_02 { get; set; }
        public Parametro MRISOBDEN03_03 { get; set; }
        public Parametro MRISOBDEN03_04 { get; set; }
        public Parametro MRISOBDEN03_05 { get; set; }
        public Parametro MRISOBDEN03_06 { get; set; }
        public Parametro MRISOBDEN03_07 { get; set; }
        public Parametro MRISOBDEN03_08 { get; set; }
        public Parametro MRISOBDEN03_09 { get; set; }
        public Parametro MRISOBDEN03_10 { get; set; }
        public Parametro MRISOBDEN03_11 { get; set; }
        public Parametro MRISOBDEN03_12 { get; set; }
        public Parametro MRISOBDEN03_13 { get; set; }
        public Parametro MRISOBDEN03_14 { get; set; }
        public Parametro MRISOBDEN03_15 { get; set; }
        /// <summary>
        /// Row 04 is the last MRISOBDEN row declared with all 16 columns, 00 to 15.
        /// </summary>
        public Parametro MRISOBDEN04_00 { get; set; }
        public Parametro MRISOBDEN04_01 { get; set; }
        public Parametro MRISOBDEN04_02 { get; set; }
        public Parametro MRISOBDEN04_03 { get; set; }
        public Parametro MRISOBDEN04_04 { get; set; }
        public Parametro MRISOBDEN04_05 { get; set; }
        public Parametro MRISOBDEN04_06 { get; set; }
        public Parametro MRISOBDEN04_07 { get; set; }
        public Parametro MRISOBDEN04_08 { get; set; }
        public Parametro MRISOBDEN04_09 { get; set; }
        public Parametro MRISOBDEN04_10 { get; set; }
        public Parametro MRISOBDEN04_11 { get; set; }
        public Parametro MRISOBDEN04_12 { get; set; }
        public Parametro MRISOBDEN04_13 { get; set; }
        public Parametro MRISOBDEN04_14 { get; set; }
        public Parametro MRISOBDEN04_15 { get; set; }
        /// <summary>
        /// Row 05 runs only from column 00 to column 12, 13 properties. A loop that assumes 16
        /// columns for every MRISOBDEN row would ask for MRISOBDEN05_13 through MRISOBDEN05_15,
        /// none of which exist here. The column bound for this row is therefore 12, not 15.
        /// </summary>
        public Parametro MRISOBDEN05_00 { get; set; }
        public Parametro MRISOBDEN05_01 { get; set; }
        public Parametro MRISOBDEN05_02 { get; set; }
        public Parametro MRISOBDEN05_03 { get; set; }
        public Parametro MRISOBDEN05_04 { get; set; }
        public Parametro MRISOBDEN05_05 { get; set; }
        public Parametro MRISOBDEN05_06 { get; set; }
        public Parametro MRISOBDEN05_07 { get; set; }
        public Parametro MRISOBDEN05_08 { get; set; }
        public Parametro MRISOBDEN05_09 { get; set; }
        public Parametro MRISOBDEN05_10 { get; set; }
        public Parametro MRISOBDEN05_11 { get; set; }
        /// <summary>
        /// MRISOBDEN05_12 is the last property declared, offset 92 from MRISOBDEN00_00 (16 × 5 +
        /// 12), which makes 93 MRISOBDEN properties in all.
        /// </summary>
        public Parametro MRISOBDEN05_12 { get; set; }
    }
}
