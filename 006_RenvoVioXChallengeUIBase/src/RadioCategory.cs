/*
 * Names the radio-button groupings: four lettered categories, job, job name and normal.
 */
namespace RenvoVio.X.Challenge.UI.Base
{
    public enum RadioCategory
    {
        CategoryA,
        CategoryB,
        CategoryC,
        CategoryD,
        Job,
        JobName,
        Normal
    }
}
