// A stand-in for the Unity engine, not the engine itself: its scene objects and components, with
// the members that the scripts call. There is no parenting, so a transform's local position and
// rotation are its position and rotation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public static implicit operator bool(Object o)
		{
			return o != null;
		}
	}

	public class GameObject : Object
	{
		public string name;
		public bool active = true;
		public readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public Transform transform { get { return GetComponent<Transform>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		// Calls the public method of that name, taking no arguments, on each script of this object.
		public void SendMessage(string methodName)
		{
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
			{
				Engine.Send(script, methodName);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return gameObject.GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return gameObject.GetComponent<Renderer>(); } }
		public GUITexture guiTexture { get { return gameObject.GetComponent<GUITexture>(); } }

		// Shows or hides the whole GameObject.
		public bool active
		{
			get { return gameObject.active; }
			set { gameObject.active = value; }
		}
	}

	public class MonoBehaviour : Component
	{
		public bool started;
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;

		public Vector3 localPosition
		{
			get { return position; }
			set { position = value; }
		}

		public Quaternion localRotation
		{
			get { return rotation; }
			set { rotation = value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return eulerAngles; }
			set { eulerAngles = value; }
		}

		// Moves along the object's own axes.
		public void Translate(Vector3 translation)
		{
			position = position + rotation * translation;
		}

		// Turns by Euler degrees about the object's own axes.
		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		}

		public void LookAt(Transform target)
		{
			rotation = Quaternion.LookRotation(target.position - position);
		}
	}

	public class Rigidbody : Component
	{
		public float mass = 1f;
		public float drag;
		public Vector3 velocity;
		// In the body's own axes, radians per second.
		public Vector3 angularVelocity;
		public bool touching;
		Vector3 force;
		Vector3 torque;

		public void AddForce(Vector3 f)
		{
			force = force + f;
		}

		public void AddRelativeForce(Vector3 f)
		{
			force = force + transform.rotation * f;
		}

		public void AddRelativeTorque(Vector3 t)
		{
			torque = torque + t;
		}

		// One physics step: the forces and torques added since the last one, gravity, drag, and the
		// flat ground at y = 0.
		public void Step(float dt)
		{
			velocity = velocity + (force / mass + new Vector3(0f, -9.81f, 0f)) * dt;
			velocity = velocity * (1f - drag * dt);
			transform.position = transform.position + velocity * dt;
			angularVelocity = (angularVelocity + torque / mass * dt) * (1f - 0.05f * dt);
			if (angularVelocity.magnitude > 7f)
			{
				angularVelocity = angularVelocity * (7f / angularVelocity.magnitude);
			}
			if (angularVelocity.magnitude > 0f)
			{
				Quaternion turn = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity);
				transform.rotation = transform.rotation * turn;
			}
			force = Vector3.zero;
			torque = Vector3.zero;
			bool wasTouching = touching;
			touching = transform.position.y <= 0f;
			if (touching)
			{
				transform.position = new Vector3(transform.position.x, 0f, transform.position.z);
				velocity.y = Math.Max(velocity.y, 0f);
				gameObject.SendMessage(wasTouching ? "OnCollisionStay" : "OnCollisionEnter");
			}
			else if (wasTouching)
			{
				gameObject.SendMessage("OnCollisionExit");
			}
		}
	}

	public class Material
	{
		public Color color = new Color(1f, 1f, 1f, 1f);
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class WheelCollider : Component
	{
		public float steerAngle;
	}

	public class AudioSource : Component
	{
		public float volume = 1f;
		public float pitch = 1f;
		public bool mute;
		public bool isPlaying;

		// The loops that the scripts play go on until the scene ends.
		public void Play()
		{
			isPlaying = true;
		}
	}

	public class GUIText : Component
	{
	}

	public class GUITexture : Component
	{
		// In screen pixels, y counted up from the bottom.
		public Rect pixelInset;

		public bool HitTest(Vector3 screenPosition)
		{
			return pixelInset.Contains(screenPosition);
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}
}
