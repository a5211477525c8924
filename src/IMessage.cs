/*
 * A responder of MessageCenter: SendMessage calls MessageCallback with the message ID and the
 * arguments it was sent with.
 */

public interface IMessage
{
    void MessageCallback(int a_msgID, params object[] args);
}
