/*
 * Three transmit states: idle, making a packet, and waiting for a buffer.
 */
namespace NordaLia
{
    public enum USART_TX_STATE
    {
        USART_TX_IDLE,
        USART_TX_MAKE_PKT,
        USART_TX_WAIT_BUF
    }
}
