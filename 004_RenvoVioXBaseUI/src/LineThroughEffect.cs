using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace RenvoVio.X.Base.UI
{
    /// <summary>
    /// Draws a line through text
    /// </summary>
    [Preserve(AllMembers = true)]
    public class LineThroughEffect
    {
        /// <summary>
        /// The cancel line property.
        /// </summary>
        public static readonly BindableProperty CancellineProperty =
            BindableProperty.CreateAttached("Cancelline", typeof(bool), typeof(LineThroughEffect), false, propertyChanged: OnHasShadowChanged);


        /// <summary>
        /// Gets the cancel line.
        /// </summary>
        /// <returns>The cancel line.</returns>
        /// <param name="view">View.</param>
        public static bool GetCancelline(BindableObject view)
        {
            return (bool)view.GetValue(CancellineProperty);
        }

        /// <summary>
        /// Sets the cancel line.
        /// </summary>
        /// <param name="view">View.</param>
        /// <param name="value">If set to <c>true</c> value.</param>
        public static void SetCancelline(BindableObject view, bool value)
        {
            view.SetValue(CancellineProperty, value);
        }



        /// <summary>
        /// The underline property.
        /// </summary>
        public static readonly BindableProperty UnderlineProperty =
            BindableProperty.CreateAttached("Underline", typeof(bool), typeof(LineThroughEffect), false, propertyChanged: OnHasShadowChanged);


        /// <summary>
        /// Gets the underline.
        /// </summary>
        /// <returns>The underline.</returns>
        /// <param name="view">View.</param>
        public static bool GetUnderline(BindableObject view)
        {
            return (bool)view.GetValue(UnderlineProperty);
        }

        /// <summary>
        /// Sets the underline.
        /// </summary>
        /// <param name="view">View.</param>
        /// <param name="value">If set to <c>true</c> value.</param>
        public static void SetUnderline(BindableObject view, bool value)
        {
            view.SetValue(UnderlineProperty, value);
        }


        /// <summary>
        /// Will be called, when the attached property was changed.
        /// </summary>
        /// <param name="bindable">The attached <see cref="BindableObject"/>.</param>
        /// <param name="oldValue">The last value.</param>
        /// <param name="newValue">The new value.</param>
        static void OnHasShadowChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Cancelline and Underline share this handler, so either one adds or removes the same
            // platform effect. Bindables that are not Views are ignored.
            var view = bindable as View;

            if (view == null)
                return;

            // Each change to true adds another instance. Each change to false removes only the
            // first instance found.
            if ((bool)newValue)
                view.Effects.Add(new PlatformLineThroughEffect());
            else
            {
                var toRemove = view.Effects.FirstOrDefault(e => e is PlatformLineThroughEffect);
                if (toRemove != null)
                    view.Effects.Remove(toRemove);
            }

        }

        class PlatformLineThroughEffect : RoutingEffect
        {
            /// <summary>
            /// Resolved by the name "RenvoVio.Challenge.PlatformLineThroughEffect". The platform
            /// effect must be exported under exactly this group and name, or it does nothing.
            /// </summary>
            public PlatformLineThroughEffect() : base("RenvoVio.Challenge.PlatformLineThroughEffect")
            {
            }
        }

    }
}
