// Stands in for the Farseer Physics Engine 3.3 (FarseerPhysics.Controllers): the buoyancy the water
// zones use.
using FarseerPhysics.Collision;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Controllers
{
    /// <summary>
    /// Acts on the world's bodies at the start of each step.
    /// </summary>
    public abstract class Controller
    {
        internal World World;
        internal Category DisabledOnCategories;

        /// <summary>
        /// Recorded only: like the engine it stands in for, buoyancy does not consult it.
        /// </summary>
        public void AddDisabledCategory(Category category)
        {
            DisabledOnCategories |= category;
        }

        internal abstract void Update(float dt);
    }

    /// <summary>
    /// Floats the moving bodies that overlap a box: lift by the area above the box's bottom edge,
    /// with drag against motion and spin.
    /// </summary>
    public class BuoyancyController : Controller
    {
        private readonly AABB container;
        private readonly float density, linearDrag, rotationalDrag;
        private readonly Vector2 gravity;

        public BuoyancyController(AABB container, float density, float linearDragCoefficient, float rotationalDragCoefficient, Vector2 gravity)
        {
            this.container = container;
            this.density = density;
            linearDrag = linearDragCoefficient;
            rotationalDrag = rotationalDragCoefficient;
            this.gravity = gravity;
        }

        internal override void Update(float dt)
        {
            foreach (Body body in World.Bodies)
            {
                if (body.BodyType == BodyType.Static || !body.Awake || !body.FixtureList.Exists(Overlaps))
                {
                    continue;
                }
                float area = 0;
                Vector2 centroid = Vector2.Zero;
                foreach (Fixture fixture in body.FixtureList)
                {
                    float part = fixture.Shape.ComputeSubmergedArea(container.UpperBound.Y, ref body.Xf, out Vector2 c);
                    area += part;
                    centroid += part * c;
                }
                if (area <= float.Epsilon)
                {
                    continue;
                }
                centroid /= area;
                body.ApplyForce(-density * area * gravity, centroid);
                Vector2 pointVelocity = body.V + Common.MathUtils.Cross(body.W, centroid - body.C);
                body.ApplyForce(-linearDrag * area * pointVelocity, centroid);
                body.Torque -= body.Inertia * body.InvMass * area * body.W * rotationalDrag;
            }
        }

        private bool Overlaps(Fixture f)
        {
            return f.Lower.X <= container.UpperBound.X && container.LowerBound.X <= f.Upper.X &&
                f.Lower.Y <= container.UpperBound.Y && container.LowerBound.Y <= f.Upper.Y;
        }
    }
}
