/*
 * Receive state steps valued zero to ten: idle, command, length and CRC bytes MSB first, data,
 * then stream-set states whose index is taken LSB first, and passing.
 */
namespace NordaLia
{
    public enum USART_RX_STATE
    {
        USART_RX_IDLE,
        USART_RX_CMD,
        USART_RX_LEN_MSB,
        USART_RX_LEN_LSB,
        USART_RX_CRC_MSB,
        USART_RX_CRC_LSB,
        USART_RX_DATA,
        USART_STREAM_SET_CMD,
        USART_STREAM_SET_INDEX_LSB,
        USART_STREAM_SET_INDEX_MSB,
        USART_RX_PASSING
    }
}
