/*
 * Kinds of stepper. None is the first value, so it is the default.
 */
namespace RenvoVio.X.Base.UI
{
    public enum StepperType
    {
        None,
        Minus,
        Plus,
        BFM,
        SMM
    }
}
