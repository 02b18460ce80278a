/*
 * Holds one enum of four modes, numbered 0 to 3 in declaration order.
 */
namespace com.torrino.web
{
    public enum WebClientMode
    {
        WebService,
        HttpRequest,
        Curl,
        WebApi
    }
}
