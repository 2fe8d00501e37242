// Stands in for Farseer Physics 2.x (FarseerGames.FarseerPhysics.Factories): makes rectangle bodies
// and geoms and adds them to the simulator.
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;

namespace FarseerGames.FarseerPhysics.Factories
{
    public class BodyFactory
    {
        private static BodyFactory s_Instance = new BodyFactory();

        private BodyFactory()
        {
        }

        public static BodyFactory Instance
        {
            get { return s_Instance; }
        }

        /// <summary>A body at (0,0), added to the simulator. Size and mass gave Farseer its inertia;
        /// nothing moves bodies here, so they are not kept.</summary>
        public Body CreateRectangleBody(PhysicsSimulator physicsSimulator, float width, float height, float mass)
        {
            Body body = new Body();
            physicsSimulator.Add(body);
            return body;
        }
    }

    public class GeomFactory
    {
        private static GeomFactory s_Instance = new GeomFactory();

        private GeomFactory()
        {
        }

        public static GeomFactory Instance
        {
            get { return s_Instance; }
        }

        /// <summary>A width x height box centred on the body, added to the simulator. Its 16
        /// vertices are the corners and quarter points, from the top-left corner down the left
        /// side: [6] is the bottom centre and [14] the top centre (y grows downwards).</summary>
        public Geom CreateRectangleGeom(PhysicsSimulator physicsSimulator, Body body, float width, float height)
        {
            float a = width / 2;
            float b = height / 2;
            Vertices vertices = new Vertices();
            vertices.Add(new Vector2(-a, -b));
            vertices.Add(new Vector2(-a, -b / 2));
            vertices.Add(new Vector2(-a, 0));
            vertices.Add(new Vector2(-a, b / 2));
            vertices.Add(new Vector2(-a, b));
            vertices.Add(new Vector2(-a / 2, b));
            vertices.Add(new Vector2(0, b));
            vertices.Add(new Vector2(a / 2, b));
            vertices.Add(new Vector2(a, b));
            vertices.Add(new Vector2(a, b / 2));
            vertices.Add(new Vector2(a, 0));
            vertices.Add(new Vector2(a, -b / 2));
            vertices.Add(new Vector2(a, -b));
            vertices.Add(new Vector2(a / 2, -b));
            vertices.Add(new Vector2(0, -b));
            vertices.Add(new Vector2(-a / 2, -b));
            Geom geom = new Geom(body, vertices, 0);
            physicsSimulator.Add(geom);
            return geom;
        }
    }
}
