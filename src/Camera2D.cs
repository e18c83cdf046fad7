using Microsoft.Xna.Framework;
using FarseerPhysics.Dynamics;

namespace Shadow_Thief
{
    /// <summary>
    /// The level camera. Position is the world point, in simulation units, shown at the centre of
    /// the screen; Zoom is the number of pixels one simulation unit takes on screen.
    /// </summary>
    public class Camera2D
    {
        private Vector2 resolution;

        public Vector2 Position { get; set; }
        public float Zoom { get; set; }
        public float Rotation { get; set; }

        /// <summary>
        /// True while the camera must not follow its tracking body, such as after the player's death.
        /// </summary>
        public bool CameraToggle { get; set; }

        public Body TrackingBody { get; set; }

        public Camera2D(Vector2 resolution)
        {
            this.resolution = resolution;
            Zoom = ConvertUnits.ToDisplayUnits(1f);
        }

        /// <summary>
        /// World (simulation units) to screen (pixels), as the SpriteBatch transform.
        /// </summary>
        public Matrix CameraMatrix
        {
            get
            {
                return Matrix.CreateTranslation(-Position.X, -Position.Y, 0) *
                    Matrix.CreateRotationZ(Rotation) *
                    Matrix.CreateScale(Zoom, Zoom, 1) *
                    Matrix.CreateTranslation(resolution.X / 2, resolution.Y / 2, 0);
            }
        }

        public void Update(InputHelper input)
        {
            if (TrackingBody != null)
            {
                Position = TrackingBody.Position;
            }
        }
    }
}
