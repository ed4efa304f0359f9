// Stand-in for the FFImageLoading.Transformations package: the two transformations the app's XAML names; they change nothing.
using FFImageLoading.Forms;

namespace FFImageLoading.Transformations
{
    public class CircleTransformation : ITransformation
    {
    }

    public class RoundedTransformation : ITransformation
    {
    }
}
