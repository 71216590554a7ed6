/*
 * Runs a ball-maze game. The constructor selects the ODE backend and creates the simulator with
 * gravity along −Y, and BeginRun loads the shader and builds the board through BoardMap. Each
 * Update removes fallen solids, checks for a loss or a win, pushes the ball with arrow-key
 * impulses, steps the physics and then syncs the entities. Draw renders every entity with its
 * converted world matrix under a slowly turning view. Once run is cleared, the turning and the
 * solid-count title stop, but physics keeps stepping.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using XnaDevRu.Physics;
using XnaDevRu.Physics.Ode;


namespace Physics.Test
{
    public class XNATestGame : Game
    {
        /// <summary>
        /// Set by CollisionHandler, read in every Update and never cleared in this class.
        /// </summary>
        public static bool finish = false;

        private GraphicsDeviceManager gfx;

        public static TextureCache TextureCache = null;

        private VertexPositionColor[] triangle = new VertexPositionColor[12]; 
        private float rot = .0f;
        private float timer = .0f;

        private Effect effect;
        private EffectParameter worldViewProjParam;
        private EffectParameter texMapParam;
        private VertexDeclaration vertexDecl;

        private Matrix viewMatrix;
        private Matrix projMatrix;

        /// <summary>
        /// Filled by BoardMap.Init; entities are synced after a physics step and drawn in list
        /// order.
        /// </summary>
        private List<Entity> entities;

        /// <summary>
        /// Draw skips frames until at least one Update has run, because the view and projection
        /// matrices are first set there.
        /// </summary>
        private int updateCallCounter;

        private fpsComponent fpsComponent1;

        private bool hasStep;
        /// <summary>
        /// Cleared on a win or a loss; this freezes endTime, and with it the scene rotation, and
        /// stops the title from being overwritten.
        /// </summary>
        private bool run = true;
        private float endTime;
        private Simulator sim;
        private InputManager inputManager1;
        private float spawnTime = 0;
        private Camera camera1;
        private float sensorTime = 0;
        private BoardMap map;

        public XNATestGame()
        {
            // The create method has to be set before Simulator.Create, which uses it to build the
            // ODE simulator.
            Simulator.CreateMethod = OdeSimulator.CreateOdeSimulator;
            sim = Simulator.Create();

            sim.Gravity = new Vector3(0.0f, -9.0f, 0.0f);

            InitializeComponent();
            entities = new List<Entity>();

            TextureCache = new TextureCache(this);
        }

        protected override void BeginRun()
        {
            Texture2D rockTex = TextureCache["Textures\\rock.dds"];
            Texture2D tkanTex = TextureCache["Textures\\tkan.dds"];
            Texture2D boxTex = TextureCache["Textures\\box.dds"];
            CompiledEffect compiledEffect = Effect.CompileEffectFromFile("shaders\\PositionTexture.fx", null, null, CompilerOptions.None, TargetPlatform.Windows);
            effect = new Effect(gfx.GraphicsDevice, compiledEffect.GetEffectCode(), CompilerOptions.None, null);
            worldViewProjParam = effect.Parameters["WorldViewProj"];
            texMapParam = effect.Parameters["TextureMap"];
            vertexDecl = new VertexDeclaration(gfx.GraphicsDevice, VertexPositionTexture.VertexElements);

            map = new BoardMap(sim);
            // Init must run here, before the first Update, because Update reads map.sphere.Solid.
            map.Init(entities, TextureCache);
        }

        /// <summary>
        /// The helpers below give equal size on every axis and spawn the entity 10 units above the
        /// board centre.
        /// </summary>
        private PyramidEntity CreatePyramidEntity(Texture2D tex, float size)
        {
            PyramidEntity ent = new PyramidEntity(new Vector3(size, size, size), sim, tex);
            ent.Position = new Vector3(0, 10, 0);
            ent.Solid.Name = "pyramid";
            return ent;
        }

        private BoxEntity CreateBoxEntity(Texture2D boxTex, float size)
        {
            BoxEntity ent = new BoxEntity(sim, new Vector3(size, size, size), boxTex);
            ent.Position = new Vector3(0, 10, 0);
            ent.Solid.Name = "small box";

            return ent;
        }

        private SphereEntity CreateSphereEntity(Texture2D tex, float radius)
        {
            SphereEntity sphere = new SphereEntity(radius, sim, tex);
            sphere.Position = new Vector3(0, 10, 0);
            sphere.Solid.Name = "sphere";

            return sphere;
        }

        protected override void Update(GameTime gametime)
        {
            rot += 0.1f;
            timer += 0.2f;
            // The eye is fixed at (5,6,5) looking at the origin; the projection uses a 90° field
            // of view and is rebuilt each frame from the current window aspect.
            viewMatrix = Matrix.CreateLookAt(new Vector3(5,6,5) /*eye*/, Vector3.Zero /*target*/, Vector3.Up /*up*/);
            projMatrix = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver2, (float)Window.ClientBounds.Width / Window.ClientBounds.Height, 0.1f, 1000.0f);
            

             // Global behaviours
            base.Update(gametime);

            // Real seconds since the last frame, variable because IsFixedTimeStep is off.
            float delta = (float)gametime.ElapsedGameTime.TotalSeconds;

            spawnTime += delta;
            sensorTime += delta;

            #region Solid destroying
            // Any non-static solid below y = −6 counts as fallen: it is destroyed and the game is
            // lost. If it is the ball's solid, the ball entity is attached to null, and the null
            // check below then stops further pushes and steps.
            for (int i = 0; i < sim.NumSolids; i++)
            {
                Solid s = sim.GetSolid(i);

                if (s.Static)
                    continue;
                if (s.Position.Y < -6)
                {
                    sim.DestroySolid(s);
                    if (s == map.sphere.Solid)
                        map.sphere.AttachToSolid(null);
                    Window.Title = "game OVER";
                    run = false;
                }
            }
            // Checked after the fall test, so a win in the same frame overwrites the "game OVER"
            // title.
            if (finish)
            {
                Window.Title = "you WIN !";
                run = false;
            }
            #endregion

            // Each key held adds an impulse of 0.3 lasting 0.1 seconds.
            float speed = 0.3f;
            float duration = 0.1f;
            ForceType type = ForceType.AddImpulse;
            Solid sr = map.sphere.Solid;
            // A lost ball has no solid left to push or step.
            if (sr == null)
                return;
            // Clearing Static and Sleeping every frame keeps the ball able to respond to the
            // impulses below.
            sr.Static = false;
            sr.Sleeping = false;

            
            // Up and Down push along ±Z and Left and Right along ±X; the signs are tied to the
            // fixed camera at (5,6,5).
            if(InputManager.WasKeyDown(Keys.Up))
            {
                Force f = new Force();
                f.Duration = duration;
                f.Type = type;
                f.Direction = new Vector3(0, 0, speed);

                sr.AddForce(f);
            }
            if(InputManager.WasKeyDown(Keys.Down))
            {
                Force f = new Force();
                f.Duration = duration;
                f.Type = type;
                f.Direction = new Vector3(0, 0, -speed);

                sr.AddForce(f);
            }
            if(InputManager.WasKeyDown(Keys.Left))
            {
                Force f = new Force();
                f.Duration = duration;
                f.Type = type;
                f.Direction = new Vector3(speed, 0, 0);
 
                sr.AddForce(f);
            }
            if(InputManager.WasKeyDown(Keys.Right))
            {
                Force f = new Force();
                f.Duration = duration;
                f.Type = type;
                f.Direction = new Vector3(-speed, 0, 0);

                sr.AddForce(f);
            }
            
           // Entities copy their solids' state only when Simulate reports that a step was taken.
           hasStep = sim.Simulate(delta);

            if (hasStep)
            {
                foreach (Entity ent in entities)
                {
                    ent.Update();
                }
            }
            
            
            updateCallCounter++;
        }
        protected override void Draw(GameTime time)
        {
            if (updateCallCounter == 0) return;
            
            Matrix rotMatrix = Matrix.Identity;
            // Once run is false, endTime keeps its last value, so the rotation below stops at the
            // end of the game.
            if (run)
            {
                endTime = (float)time.TotalGameTime.TotalSeconds;
            }
            
            float initRot = MathHelper.ToRadians(140);
            // The scene turns from 140° at 2° per second: after 10 seconds the angle is 160°.
            rotMatrix = Matrix.CreateRotationY(initRot + MathHelper.ToRadians(2) * endTime);

            gfx.GraphicsDevice.Clear(Color.MediumBlue);

            effect.Begin();
            effect.Techniques[0].Passes[0].Begin();

            gfx.GraphicsDevice.VertexDeclaration = vertexDecl;
            gfx.GraphicsDevice.RenderState.CullMode = CullMode.CullClockwiseFace;
            // XNA uses row vectors, so the order is world, then view, then projection.
            Matrix mat = rotMatrix * viewMatrix * projMatrix;

            if(run)
                Window.Title = sim.NumSolids.ToString() + " solids in simulation";

            foreach (Entity entity in entities)
            {
                // The converted matrix has M44 left at 0, so it is set to 1 here before it is used
                // as a world transform.
                Matrix odeMat1 = ConvertOdeMatrix(entity.WorldMatrix);
                odeMat1.M44 = 1;
                worldViewProjParam.SetValue(odeMat1 * mat);
                
                // An entity without a texture is drawn with whichever texture was last set.
                if(entity.Texture != null)
                    texMapParam.SetValue(entity.Texture);
                // Parameter changes made inside an active pass only reach the device after
                // CommitChanges.
                effect.CommitChanges();

                entity.Draw(gfx);
            }

            effect.Techniques[0].Passes[0].End();
            effect.End();

            base.Draw(time);
        }
        void InitializeComponent()
        {
            this.gfx = new GraphicsDeviceManager(this);
            this.fpsComponent1 = new fpsComponent(this);
            this.inputManager1 = new InputManager(this);
            this.camera1 = new Camera(this);
            // 
            // gfx
            // 
            this.gfx.SynchronizeWithVerticalRetrace = false;

            // 
            // fpsComponent1
            // 
            this.fpsComponent1.ShowMethod = fpsComponent.ShowMethodEnum.Screen;
            this.fpsComponent1.UpdateInterval = 0.5F;
            // 
            // camera1
            // 
            this.camera1.FarVision = 1000F;
            this.camera1.FieldOfView = ((float)(System.Math.PI / 4));
            this.camera1.Mode = CameraMode.FreeFloating;
            this.camera1.NearVision = 0.1F;
            this.camera1.Radius = 0.5F;
            this.camera1.ScreenHeight = 1;
            this.camera1.ScreenWidth = 1;

            this.IsFixedTimeStep = false;

            // 
            // XNATestGame
            // 
            this.Components.Add(this.fpsComponent1);
            this.Components.Add(this.inputManager1);
            this.Components.Add(this.camera1);
        }
        /// <summary>
        /// Transposes the upper 3×3 rotation, zeroes M14, M24 and M34, and copies the translation
        /// into M41–M43; M44 is left at 0, so the caller must set it.
        /// </summary>
        public Matrix ConvertOdeMatrix(Matrix bMat)
        {
            return new Matrix()
            {
                M11 = bMat.M11,
                M12 = bMat.M21,
                M13 = bMat.M31,
                M14 = .0f,

                M21 = bMat.M12,
                M22 = bMat.M22,
                M23 = bMat.M32,
                M24 = .0f,

                M31 = bMat.M13,
                M32 = bMat.M23,
                M33 = bMat.M33,
                M34 = .0f,

                Translation = bMat.Translation
            };
        }
    }
}
