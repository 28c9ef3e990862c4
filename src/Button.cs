namespace adrift
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    /// <summary>
    /// All buttons will be build based on this class
    /// </summary>
    public class Button
    {
        public Vector2 location;
        public Texture2D image;
        public string imageFilename;
        public ActionType action;        

        public bool playMenuClick;
        public int userControl;

        public Vector2 size;

        /// <summary>
        /// A constructor
        /// The StoneRelativeLocation is added to the StoneLocation. This will determine and place all buttons at the right location.
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="StoneLocation"></param>
        /// <param name="StoneRelativeLocation"></param>
        /// <param name="Action"></param>
        /// <param name="UserControls"></param>
        public Button(string FileName, Vector2 StoneLocation, Vector2 StoneRelativeLocation, ActionType Action, int UserControls = 0)
        {
            imageFilename = FileName;
            action = Action;
            // The location is still in unscaled stone coordinates until Load multiplies it by the
            // conversion rate.
            location = StoneLocation + StoneRelativeLocation;
            playMenuClick = true;
            userControl = UserControls;
        }

        /// <summary>
        /// Load must run exactly once: each call scales the location by the conversion rate again.
        /// </summary>
        public void Load(IMenuInterface menu, Vector2 conversionRate)
        {
            image = menu.LoadImage(imageFilename);
            size = new Vector2(image.Width, image.Height);
            size *= conversionRate;
            location *= conversionRate;
        }

        public void Action(IMenuInterface menu, ISoundInterface sounds)
        {
            if (playMenuClick) sounds.PlayMenuEffect();
            menu.ExecuteAction(action);
        }


        public void Draw(IDraw2DInterface draw2d, float alpha)
        {
            draw2d.DrawImage(image, location, size , alpha);
        }
    }
}
