/*
 * A single-method contract through which each getter returns one value of type T to its caller.
 */
namespace CaoProv.ZENTAREL.SOFIXCAN.OmegaEye.V3.Accesser.ValueGetter
{
    /// <typeparam name="T"></typeparam>
    public interface IValueGetter<T>
    {
        T GetValue();
    }
}
