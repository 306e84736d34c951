/*
 * Flags enum, so discrepancies combine bitwise: Mask | UID gives 0x05.
 */
using System;

namespace Seltefen {
    [Flags]
    public enum EnumECUDiscrepancy {
        None   = 0x00,
        Mask   = 0x01,
        FWVers = 0x02,
        UID    = 0x04,
        NONE   = None
    }
}
