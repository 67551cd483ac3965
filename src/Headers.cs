namespace SelveDor
{
    /// <summary>
    /// Bus type of a message, held in the top five bits of its header byte. The low three bits
    /// are the timestamp, Tx and CMD flags, which BusTypeMask clears.
    /// </summary>
    public enum Headers : byte
    {
        NOT_USED1 = 0x00,
        CFG = 0x08,
        KW82 = 0x10,
        KW71 = 0x18,
        IIC = 0x20,
        KW2000 = 0x28,
        IDB = 0x30,
        ACP = 0x38,
        EANDC = 0x40,
        J1708 = 0x48,
        CAN1 = 0x50,
        CAN2 = 0x58,
        C2 = 0x60,
        AOS = 0x68,
        SPI = 0x70,
        NOT_USED2 = 0x78,
        UART = 0x80,
        J1850 = 0x88,
        BEAN1 = 0x90,
        BEAN2 = 0x98,
        DESIP = 0xA0,
        _50UART = 0xA8,
        IE = 0xB0,
        LIN = 0xB8,
        CAN3 = 0xC0,
        CAN4 = 0xC8,
        NOT_USED3 = 0xD0,
        NOT_USED4 = 0xD8,
        NOT_USED5 = 0xE0,
        NOT_USED6 = 0xE8,
        NOT_USED7 = 0xF0,
        EXTENDED_ID = 0xF8,
        BusTypeMask = 0xF8
    }
}
