using Xamarin.Forms;

namespace RenvoVio.X.Base.UI
{
    /// <summary>
    /// Shadow effect
    /// </summary>
    public class ClsShadowEffect : RoutingEffect
    {
        /// <summary>
        /// Gets or sets the radius.
        /// </summary>
        /// <value>The radius.</value>
        public float Radius { get; set; }
        /// <summary>
        /// Gets or sets the color.
        /// </summary>
        /// <value>The color.</value>
        public Color Color { get; set; }
        /// <summary>
        /// Gets or sets the distance x.
        /// </summary>
        /// <value>The distance x.</value>
        public float DistanceX { get; set; }
        /// <summary>
        /// Gets or sets the distance y.
        /// </summary>
        /// <value>The distance y.</value>
        public float DistanceY { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenvoVio.X.Base.UI.ClsShadowEffect"/> class.
        /// </summary>
        public ClsShadowEffect() : base("RenvoVio.Challenge.Main.ShadowEffect")
        {
        }
    }
}
