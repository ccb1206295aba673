/*
 * Base for requests the secure client signs; subclasses supply ApiPath.
 */
namespace WelroRio.Core;

public abstract class SecureRequest
{
    public abstract string ApiPath { get; }

    public string Key { get; set; }
    public string TimeStamp { get; set; }
    public string Signature { get; set; }
}
