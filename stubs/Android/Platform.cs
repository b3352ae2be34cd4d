// Stand-in for Xamarin.Forms.Platform.Android (Forms.Init, FormsAppCompatActivity, renderer base
// classes): Forms.Init installs the headless platform of Android.Host.FormsPlatform; renderers
// are plain classes that nothing instantiates on the text screen.
using System;
using System.ComponentModel;
using Android.App;
using Android.Content;
using Android.Host;
using Android.OS;
using Android.Widget;

namespace Xamarin.Forms
{
	public static class Forms
	{
		public static bool IsInitialized { get; private set; }

		/// <summary>Installs the platform services on the UI thread of the activity.</summary>
		public static void Init(Context activity, Bundle bundle)
		{
			FormsPlatform.Install(activity.GetType().Assembly);
			IsInitialized = true;
		}
	}

	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class ExportRendererAttribute : HandlerAttribute
	{
		public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
	}
}

namespace Xamarin.Forms.Platform.Android
{
	/// <summary>Hosts the Forms application in the activity and forwards its lifecycle.</summary>
	public class FormsAppCompatActivity : Activity
	{
		private Application _application;
		private bool _started;
		private bool _paused;

		protected void LoadApplication(Application application)
		{
			_application = application ?? throw new ArgumentNullException(nameof(application));
			Application.SetCurrentApplication(application);
			FormsPlatform.Current.Attach(application);
		}

		protected override void OnStart()
		{
			base.OnStart();
			if (!_started && _application != null)
			{
				_started = true;
				_application.SendStart();
			}
		}

		protected override void OnResume()
		{
			base.OnResume();
			if (_paused && _application != null)
			{
				_paused = false;
				_application.SendResume();
			}
		}

		protected override void OnPause()
		{
			if (_application != null)
			{
				_paused = true;
				_application.SendSleep();
			}
			base.OnPause();
		}

		/// <summary>Back goes to the pages first; when they do not use it the activity finishes.</summary>
		public override void OnBackPressed()
		{
			if (!FormsPlatform.Current.SendBackButtonPressed())
			{
				base.OnBackPressed();
			}
		}
	}

	public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
	{
		public ElementChangedEventArgs(TElement oldElement, TElement newElement)
		{
			OldElement = oldElement;
			NewElement = newElement;
		}

		public TElement OldElement { get; }
		public TElement NewElement { get; }
	}

	public abstract class ViewRenderer<TView, TNativeView> : global::Android.Views.ViewGroup
		where TView : View where TNativeView : global::Android.Views.View
	{
		protected ViewRenderer(Context context) : base(context) { }

		[Obsolete("Use ViewRenderer(Context) instead.")]
		protected ViewRenderer() : base(global::Android.App.Application.Context) { }

		/// <summary>
		/// Nothing in this stub assigns Element, so it stays null; in Xamarin.Forms the renderer
		/// gets its element when one is set on it.
		/// </summary>
		public TView Element { get; private set; }

		public TNativeView Control { get; private set; }

		protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e) { }

		protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) { }

		protected void SetNativeControl(TNativeView control)
		{
			// Only stores the control; the Xamarin.Forms SetNativeControl also adds the control as
			// a child view, so ChildCount stays zero here.
			Control = control;
		}
	}

	public class TimePickerRenderer : ViewRenderer<TimePicker, EditText>
	{
		public TimePickerRenderer(Context context) : base(context) { }

		protected virtual TimePickerDialog CreateTimePickerDialog(int hours, int minutes)
		{
			return new TimePickerDialog(Context, null, hours, minutes, false);
		}
	}

	public static class ColorExtensions
	{
		public static global::Android.Graphics.Color ToAndroid(this Color self)
		{
			return new global::Android.Graphics.Color((int)(self.A * 255), (int)(self.R * 255), (int)(self.G * 255), (int)(self.B * 255));
		}
	}
}
