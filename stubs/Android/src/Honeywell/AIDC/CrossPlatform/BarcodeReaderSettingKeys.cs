// Stands in for Honeywell.AIDC.CrossPlatform.BarcodeReaderSettingKeys (Honeywell AIDC SDK): names of reader settings.
namespace Honeywell.AIDC.CrossPlatform;

public class BarcodeReaderSettingKeys
{
    public string Ean8CheckDigitTransmitEnabled => "DEC_EAN8_CHECK_DIGIT_TRANSMIT";
    public string Ean13CheckDigitTransmitEnabled => "DEC_EAN13_CHECK_DIGIT_TRANSMIT";
}
