/*
 * Lists the two image formats, PNG and JPEG, that a capture can request.
 */
namespace XamarinFormsCamera
{
    public enum FileFormatEnum
    {
        PNG,
        JPEG
    }
}
