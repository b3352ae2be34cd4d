// Stand-in for Mono.Android's native views (Android.Views, Android.Widget, Android.Text.Method,
// the support library's FloatingActionButton, Android.Resource): plain objects holding their
// state; nothing is drawn on the text screen.
using System;
using Android.Content;
using Android.Content.Res;
using Android.OS;

namespace Android.Views
{
	public class View
	{
		public View(Context context)
		{
			Context = context;
		}

		public Context Context { get; }

		public bool Enabled { get; set; } = true;

		public float Alpha { get; set; } = 1f;

		public int BackgroundResource { get; private set; }

		/// <summary>
		/// Always null here, the value Android gives only for a view not attached to a window.
		/// </summary>
		public IBinder WindowToken { get { return null; } }

		/// <summary>Size after layout: nothing is laid out on the text screen.</summary>
		public int Width { get; internal set; }

		public int Height { get; internal set; }

		public event EventHandler Click;

		public void SetBackgroundResource(int resid)
		{
			BackgroundResource = resid;
		}

		public void SetWillNotDraw(bool willNotDraw) { }

		public void Invalidate() { }

		public void ClearFocus() { }

		public bool PerformClick()
		{
			Click?.Invoke(this, EventArgs.Empty);
			return Click != null;
		}
	}

	public class ViewGroup : View
	{
		private readonly System.Collections.Generic.List<View> _children = new System.Collections.Generic.List<View>();

		public ViewGroup(Context context) : base(context) { }

		public int ChildCount { get { return _children.Count; } }

		public View GetChildAt(int index)
		{
			// A negative index throws from the list here, unlike Android, which gives null for any
			// index out of range.
			return index < _children.Count ? _children[index] : null;
		}

		public void AddView(View child)
		{
			_children.Add(child);
		}
	}

	public class LayoutInflater
	{
		private readonly Context _context;

		internal LayoutInflater(Context context)
		{
			_context = context;
		}

		/// <summary>There are no layout files on the text screen: a layout inflates to an empty frame.</summary>
		public View Inflate(int resource, ViewGroup root, bool attachToRoot)
		{
			// Root and attachToRoot are ignored: the frame is never added to root and is returned
			// even where Android would add it to root and return root.
			return new Android.Widget.FrameLayout(_context);
		}
	}

	public class MotionEvent
	{
		private readonly float _x;
		private readonly float _y;

		public MotionEvent(float x, float y)
		{
			_x = x;
			_y = y;
		}

		public float GetX() { return _x; }

		public float GetY() { return _y; }
	}

	public class GestureDetector
	{
		public GestureDetector(Context context, SimpleOnGestureListener listener)
		{
			Listener = listener;
		}

		public SimpleOnGestureListener Listener { get; }

		public class SimpleOnGestureListener
		{
			public virtual bool OnDown(MotionEvent e) { return false; }

			public virtual bool OnDoubleTap(MotionEvent e) { return false; }
		}
	}

	public enum WindowManagerTypes
	{
		ApplicationPanel = 1000
	}

	public class Window
	{
		public WindowManagerTypes Type { get; private set; }

		public View DecorView { get; } = new View(null);

		public void SetType(WindowManagerTypes type)
		{
			Type = type;
		}
	}
}

namespace Android.Views.InputMethods
{
	[Flags]
	public enum HideSoftInputFlags
	{
		None = 0
	}

	/// <summary>The text screen has no soft keyboard to show or hide.</summary>
	public class InputMethodManager
	{
		public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags)
		{
			return false;
		}
	}
}

namespace Android.Widget
{
	public class FrameLayout : Android.Views.ViewGroup
	{
		public FrameLayout(Context context) : base(context) { }
	}

	public class TextView : Android.Views.View
	{
		public TextView(Context context) : base(context) { }

		public string Text { get; set; }

		public int TextColor { get; private set; }

		public Android.Text.Method.IKeyListener KeyListener { get; set; }

		public void SetTextColor(Android.Graphics.Color color)
		{
			TextColor = color.ToArgb();
		}
	}

	public class EditText : TextView
	{
		public EditText(Context context) : base(context) { }
	}

	public class ImageView : Android.Views.View
	{
		public ImageView(Context context) : base(context) { }

		public int ImageResource { get; private set; }

		public void SetImageResource(int resId)
		{
			ImageResource = resId;
		}
	}
}

namespace Android.Text.Method
{
	public interface IKeyListener
	{
	}
}

namespace Android.Support.Design.Widget
{
	public class FloatingActionButton : Android.Widget.ImageView
	{
		public FloatingActionButton(Context context) : base(context) { }

		public ColorStateList BackgroundTintList { get; set; }

		public ColorStateList ImageTintList { get; set; }

		public int Size { get; set; }
	}
}

namespace Android.Support.V4.Content
{
	public static class ContextCompat
	{
	}
}

namespace Android.Hardware.Camera2
{
	public class CameraAccessException : Exception
	{
	}
}

namespace Android
{
	/// <summary>The platform's own resources.</summary>
	public sealed class Resource
	{
	}
}
