using Microsoft.Xna.Framework;

namespace Physics.Test
{
    public enum CameraMode
    {
        FreeFloating
    }

    /// <summary>
    /// Camera settings component. The game builds its own view and projection, so nothing reads
    /// these yet.
    /// </summary>
    public class Camera : GameComponent
    {
        public Camera(Game game)
            : base(game) { }

        public float FarVision { get; set; }
        public float FieldOfView { get; set; }
        public CameraMode Mode { get; set; }
        public float NearVision { get; set; }
        public float Radius { get; set; }
        public int ScreenHeight { get; set; }
        public int ScreenWidth { get; set; }
    }
}
