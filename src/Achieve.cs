/// <summary>
/// Achievement events sent to AchievementManager.
/// </summary>
public class Achieve
{
    public enum EVENT
    {
        PET, SUED, WOODEN_HELM, STEEL_HELM, TITANIUM_HELM, METEORISM, GRAND_METEORISM,
        DELTOPLAN, PLANE, ROCKET, SUPERSONIC, SUPERLIGHT, KULBITS1, KULBITS2, KULBITS3, KULBITS4
    }
}
