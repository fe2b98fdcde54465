// Stand-in for the Adivery SDK's AdiveryUnity.AdiveryListener (not the makers' code): only the type of the one field the game declares.
namespace AdiveryUnity
{
    public class AdiveryListener
    {
    }
}
