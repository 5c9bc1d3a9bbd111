/*
 * Status kinds 1 to 4 that TransmitStatus requests; none is 0, so the default value matches no
 * member.
 */
namespace TalteZa.Printing.EscPos
{
    public enum STATUS_TYPE
    {
        PRINTER_STATUS = 1,
        OFFLINE_STATUS = 2,
        ERROR_STATUS = 3,
        PAPER_ROLL_SENSOR_STATUS = 4
    }
}
