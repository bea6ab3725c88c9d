/// <summary>
/// HTTP method of a server request.
/// </summary>
public enum HttpRequestType
{
    Get,
    Post
}
