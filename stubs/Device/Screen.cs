// The text screen: what the phone shows of the visible page, one element a line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.Host;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.UI;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using MapView = Esri.ArcGISRuntime.Xamarin.Forms.MapView;

namespace TextDevice
{
	internal static class Screen
	{
		/// <summary>A row of a list: its group, its place in the group and its cell.</summary>
		internal class ListRow
		{
			public int Group;
			public int Index;
			public Cell Cell;
			public string Text;
		}

		/// <summary>The visible page: its title and toolbar, its elements, then any dialog on top.</summary>
		public static string Show(FormsPlatform platform, List<PendingDialog> dialogs)
		{
			var text = new StringBuilder();
			Page page = platform.VisiblePage;
			if (page == null)
			{
				text.AppendLine("(no page)");
			}
			else
			{
				text.AppendLine($"page: {page.Title} ({page.GetType().Name})");
				List<ToolbarItem> toolbar = ToolbarItems(page).ToList();
				if (toolbar.Count > 0)
				{
					text.AppendLine("toolbar: " + string.Join(" ", toolbar.Select(t => $"[{ToolbarLabel(t, page)}]")));
				}
				foreach (Element element in Visible(page))
				{
					string line = Describe(element, page);
					if (line != null)
					{
						text.AppendLine(line);
					}
				}
			}
			foreach (PendingDialog dialog in dialogs)
			{
				string body = string.Join(": ", new[] { dialog.Title, dialog.Message }.Where(s => !string.IsNullOrEmpty(s)));
				string input = dialog.Kind == "prompt" ? $" \"{dialog.Text}\"" : string.Empty;
				text.AppendLine($"{dialog.Kind}: {body}{input} " + string.Join(" ", dialog.Buttons.Select(b => $"[{b}]")));
			}
			return text.ToString().TrimEnd();
		}

		/// <summary>The page's elements in tree order, leaving out hidden ones and their contents.</summary>
		public static IEnumerable<Element> Visible(Element root)
		{
			if (root == null)
			{
				yield break;
			}
			foreach (Element child in ((IElementController)root).LogicalChildren.ToList())
			{
				if (child is VisualElement visual && !visual.IsVisible || child is Page)
				{
					continue;
				}
				yield return child;
				if (child is ListView || child is Picker)
				{
					continue;
				}
				foreach (Element descendant in Visible(child))
				{
					yield return descendant;
				}
			}
		}

		/// <summary>The visible elements and, inside lists, the elements of each row's cell.</summary>
		public static IEnumerable<Element> Reachable(Page page)
		{
			foreach (Element element in Visible(page))
			{
				yield return element;
				if (element is ListView list)
				{
					foreach (ListRow row in Rows(list))
					{
						if (row.Cell is ViewCell cell && cell.View != null && cell.View.IsVisible)
						{
							yield return cell.View;
							foreach (Element inner in Visible(cell.View))
							{
								yield return inner;
							}
						}
					}
				}
			}
		}

		/// <summary>The x:Name (StyleId), the AutomationId, or the page's field that holds the element.</summary>
		public static string NameOf(Element element, Page page)
		{
			if (!string.IsNullOrEmpty(element.StyleId))
			{
				return element.StyleId;
			}
			if (!string.IsNullOrEmpty(element.AutomationId))
			{
				return element.AutomationId;
			}
			for (Type type = page?.GetType(); type != null && type != typeof(Page); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (typeof(Element).IsAssignableFrom(field.FieldType) && ReferenceEquals(field.GetValue(page), element))
					{
						return field.Name;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// How a control without a name is addressed: by its placeholder or a picker's title, else by
		/// the text of the label beside it in its row (a horizontal layout: the nearest label before
		/// it, else the first after it), else by the text of the label just before it (on the page,
		/// or in its list row). Null for a named element, an element that is no control, or none found.
		/// </summary>
		public static string AddressOf(Element element, Page page)
		{
			if (!IsControl(element) || NameOf(element, page) != null)
			{
				return null;
			}
			string own = element.GetType().GetProperty("Placeholder")?.GetValue(element) as string;
			if (string.IsNullOrEmpty(own))
			{
				own = (element as Picker)?.Title;
			}
			if (!string.IsNullOrEmpty(own))
			{
				return own;
			}
			if (element.Parent is StackLayout row && row.Orientation == StackOrientation.Horizontal)
			{
				List<View> beside = row.Children.Where(v => v.IsVisible).ToList();
				int at = beside.IndexOf((View)element);
				string before = beside.Take(at).SelectMany(v => new[] { v }.Concat(Visible(v))).Select(CaptionOf).LastOrDefault(t => t != null);
				string after = beside.Skip(at + 1).SelectMany(v => new[] { v }.Concat(Visible(v))).Select(CaptionOf).FirstOrDefault(t => t != null);
				if ((before ?? after) != null)
				{
					return before ?? after;
				}
			}
			Element root = page;
			for (Element e = element; e != null; e = e.Parent)
			{
				if (e.Parent is Cell)
				{
					root = e;
				}
			}
			string caption = null;
			foreach (Element e in Visible(root))
			{
				if (e == element)
				{
					return caption;
				}
				caption = CaptionOf(e) ?? caption;
			}
			return null;
		}

		/// <summary>
		/// Entries, editors, search bars, pickers, switches, check boxes, sliders, image buttons, and
		/// labels that act as pickers (a tap, no text yet).
		/// </summary>
		public static bool IsControl(Element element)
		{
			return element is InputView || element is SearchBar || element is Picker || element is DatePicker || element is TimePicker
				|| element is Switch || element is Slider || element is Stepper || element is ImageButton
				|| element is View && !(element is Layout) && CheckedOf(element) != null
				|| element is Label label && string.IsNullOrEmpty(TextOf(label)) && label.GestureRecognizers.OfType<TapGestureRecognizer>().Any();
		}

		/// <summary>
		/// The state of a check box: Xamarin.Forms' IsChecked, or a custom check box's bool IsChecked
		/// or Value; null for anything else.
		/// </summary>
		public static bool? CheckedOf(Element element)
		{
			if (element is Xamarin.Forms.CheckBox checkBox)
			{
				return checkBox.IsChecked;
			}
			PropertyInfo state = element.GetType().GetProperty("IsChecked") ?? element.GetType().GetProperty("Value");
			return state != null && state.PropertyType == typeof(bool) ? (bool?)state.GetValue(element) : null;
		}

		private static string CaptionOf(Element element)
		{
			return element is Label label && !string.IsNullOrEmpty(TextOf(label)) ? TextOf(label) : null;
		}

		/// <summary>The text an element shows, for finding it by what it reads.</summary>
		public static string TextOf(Element element)
		{
			switch (element)
			{
				case Button button: return button.Text;
				case Label label: return label.FormattedText != null ? label.FormattedText.ToString() : label.Text;
				case RadioButton radio: return radio.Content as string;
				default: return null;
			}
		}

		/// <summary>A toolbar item as the screen shows it: its text, else its x:Name, else its icon.</summary>
		public static string ToolbarLabel(ToolbarItem item, Page page)
		{
			return string.IsNullOrEmpty(item.Text) ? NameOf(item, page) ?? IconOf(item) ?? string.Empty : item.Text;
		}

		/// <summary>
		/// The icon an image, image button or toolbar item shows (its file name), or the image resource a custom
		/// image control names; null when none.
		/// </summary>
		public static string IconOf(Element element)
		{
			ImageSource source = (element as Image)?.Source ?? (element as ImageButton)?.Source ?? (element as MenuItem)?.IconImageSource;
			if (source is FileImageSource file)
			{
				return file.File;
			}
			return element is Image ? element.GetType().GetProperty("ImageResource")?.GetValue(element)?.ToString() : null;
		}

		/// <summary>
		/// A custom control's own click (its renderer calls it when the native view is clicked):
		/// a public method without parameters, declared by the app, whose name says Click.
		/// </summary>
		public static MethodInfo ClickOf(Element element)
		{
			return element.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(m => m.GetParameters().Length == 0
				&& m.Name.Contains("Click") && m.DeclaringType.Assembly != typeof(Element).Assembly && !m.IsSpecialName);
		}

		public static IEnumerable<ToolbarItem> ToolbarItems(Page page)
		{
			for (Element e = page; e is Page p; e = e.Parent)
			{
				foreach (ToolbarItem item in p.ToolbarItems)
				{
					yield return item;
				}
			}
		}

		public static IEnumerable<SwipeItem> SwipeItems(SwipeView swipe)
		{
			return new[] { swipe.LeftItems, swipe.RightItems, swipe.TopItems, swipe.BottomItems }
				.Where(items => items != null).SelectMany(items => items.OfType<SwipeItem>());
		}

		/// <summary>The rows of a list, groups flattened, each with the text its cell shows.</summary>
		public static List<ListRow> Rows(ListView list)
		{
			var rows = new List<ListRow>();
			ITemplatedItemsList<Cell> items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
			if (!list.IsGroupingEnabled)
			{
				for (int i = 0; i < items.Count; i++)
				{
					rows.Add(new ListRow { Index = i, Cell = items[i], Text = CellText(items[i]) });
				}
				return rows;
			}
			for (int g = 0; g < items.Count; g++)
			{
				ITemplatedItemsList<Cell> group = items.GetGroup(g);
				for (int i = 0; i < group.Count; i++)
				{
					rows.Add(new ListRow { Group = g, Index = i, Cell = group[i], Text = CellText(group[i]) });
				}
			}
			return rows;
		}

		/// <summary>True while the page is busy or a running activity indicator shows.</summary>
		public static bool IsBusy(Page page)
		{
			return page != null && (page.IsBusy || Visible(page).OfType<ActivityIndicator>().Any(a => a.IsRunning));
		}

		private static string CellText(Cell cell)
		{
			switch (cell)
			{
				case TextCell textCell:
					return string.Join(" | ", new[] { textCell.Text, textCell.Detail }.Where(s => !string.IsNullOrEmpty(s)));
				case SwitchCell switchCell:
					return $"{switchCell.Text}: {(switchCell.On ? "on" : "off")}";
				case EntryCell entryCell:
					return $"{entryCell.Label}: \"{entryCell.Text}\"";
				case ViewCell viewCell:
					var parts = new List<string>();
					if (viewCell.View != null && viewCell.View.IsVisible)
					{
						foreach (Element element in new[] { viewCell.View }.Concat(Visible(viewCell.View)))
						{
							if (InsideLabelledCheck(element))
							{
								continue;
							}
							string value = Value(element);
							if (!string.IsNullOrEmpty(value))
							{
								parts.Add(value);
							}
						}
					}
					return string.Join(" | ", parts);
				default:
					return cell?.ToString();
			}
		}

		/// <summary>What an element shows, in short (used inside list rows).</summary>
		private static string Value(Element element)
		{
			switch (element)
			{
				case Label label: return TextOf(label);
				case Button button: return $"[{button.Text}]";
				case ImageButton imageButton: return $"[{IconOf(imageButton)}]";
				case Switch toggle: return toggle.IsToggled ? "on" : "off";
				case InputView input: return $"\"{input.Text}\"";
				case SwipeView swipe: return string.Join(" ", SwipeItems(swipe).Select(s => $"<{s.Text}>"));
				case Layout labelledCheck when CheckedOf(labelledCheck) is bool isChecked:
					// A radio button drawn as a layout with its label: its state, then its text.
					return (isChecked ? "(o) " : "( ) ") + string.Join(" ", Visible(labelledCheck).Select(CaptionOf).Where(t => t != null));
				default:
					bool? check = CheckedOf(element);
					return check == null ? null : check.Value ? "[x]" : "[ ]";
			}
		}

		private static bool InsideLabelledCheck(Element element)
		{
			for (Element e = element.Parent; e != null && !(e is Cell); e = e.Parent)
			{
				if (e is Layout && CheckedOf(e) != null)
				{
					return true;
				}
			}
			return false;
		}

		private static string Describe(Element element, Page page)
		{
			string name = NameOf(element, page);
			bool tappable = element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any() || ClickOf(element) != null;
			if (name == null && (element is Image || element is ImageButton))
			{
				name = IconOf(element);
			}
			string address = name == null ? AddressOf(element, page) : null;
			string label = name != null ? " " + name : address != null ? $" \"{address}\"" : string.Empty;
			string tap = tappable ? " (tap)" : string.Empty;
			string disabled = element is VisualElement visual && !visual.IsEnabled ? " (disabled)" : string.Empty;
			switch (element)
			{
				case Label text:
					string shown = TextOf(text);
					return string.IsNullOrEmpty(shown) && name == null && !tappable ? null : $"label{label}: {shown}{tap}";
				case Button button:
					return $"button{label}: [{button.Text}]{disabled}";
				case Entry entry:
					return $"entry{label}: \"{(entry.IsPassword && !string.IsNullOrEmpty(entry.Text) ? new string('*', entry.Text.Length) : entry.Text)}\"{Placeholder(entry.Placeholder, address)}{disabled}";
				case Editor editor:
					return $"editor{label}: \"{editor.Text}\"{Placeholder(editor.Placeholder, address)}{disabled}";
				case SearchBar search:
					return $"search{label}: \"{search.Text}\"{Placeholder(search.Placeholder, address)}{disabled}";
				case Switch toggle:
					return $"switch{label}: {(toggle.IsToggled ? "on" : "off")}{disabled}";
				case Xamarin.Forms.CheckBox checkBox:
					return $"checkbox{label}: {(checkBox.IsChecked ? "on" : "off")}{disabled}";
				case RadioButton radio:
					return $"radio{label}: {(radio.IsChecked ? "(o)" : "( )")} {radio.Content}{disabled}";
				case Picker picker:
					string selected = picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : string.Empty;
					return $"picker{label}: \"{selected}\"{Placeholder(picker.Title, address)} of [{string.Join(", ", picker.Items)}]{disabled}";
				case DatePicker date:
					return $"date{label}: {date.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)}{disabled}";
				case TimePicker time:
					bool defined = (time.GetType().GetProperty("IsTimeDefined")?.GetValue(time) as bool?) ?? true;
					return $"time{label}: {(defined ? time.Time.ToString(@"hh\:mm", CultureInfo.InvariantCulture) : "--:--")}{disabled}";
				case Slider slider:
					return $"slider{label}: {slider.Value.ToString(CultureInfo.InvariantCulture)} ({slider.Minimum.ToString(CultureInfo.InvariantCulture)}-{slider.Maximum.ToString(CultureInfo.InvariantCulture)}){disabled}";
				case ImageButton imageButton:
					return $"imagebutton{label}{disabled}";
				case ActivityIndicator indicator:
					return indicator.IsRunning ? $"busy{label}" : null;
				case ListView list:
					List<ListRow> rows = Rows(list);
					var lines = new StringBuilder($"list{label}: {rows.Count} rows{(list.IsRefreshing ? " (refreshing)" : string.Empty)}");
					for (int i = 0; i < rows.Count; i++)
					{
						lines.Append(Environment.NewLine).Append($"  {i}: {rows[i].Text}");
					}
					return lines.ToString();
				case SwipeView swipe:
					List<SwipeItem> items = SwipeItems(swipe).ToList();
					return items.Count == 0 ? null : "swipe: " + string.Join(" ", items.Select(s => $"<{s.Text}>"));
				case MapView map:
					return MapText(map, label, page);
				default:
					bool? isChecked = CheckedOf(element);
					if (isChecked != null)
					{
						return $"checkbox{label}: {(isChecked.Value ? "on" : "off")}{tap}{disabled}";
					}
					return tappable || (name != null && element is Image) ? $"{element.GetType().Name.ToLowerInvariant()}{label}{tap}" : null;
			}
		}

		/// <summary>
		/// A map: its basemap, the location display when on, then each marker's latitude,longitude,
		/// where it shows (x,y from the map's top left, for the map command) and what the page keeps
		/// for that point (the work orders there).
		/// </summary>
		private static string MapText(MapView map, string label, Page page)
		{
			List<Graphic> markers = map.GraphicsOverlays.SelectMany(o => o.Graphics).Where(g => g.Geometry is MapPoint).ToList();
			string location = !map.LocationDisplay.IsEnabled ? string.Empty
				: map.LocationDisplay.AutoPanMode == LocationDisplayAutoPanMode.Recenter ? ", centred on location" : ", location shown";
			var lines = new StringBuilder($"map{label}: {map.Map?.Basemap?.Name ?? "no basemap"}{location}, {markers.Count} marker{(markers.Count == 1 ? string.Empty : "s")}");
			bool drawn = map.GetCurrentViewpoint(ViewpointType.CenterAndScale) != null;
			foreach (Graphic marker in markers)
			{
				var point = (MapPoint)marker.Geometry;
				var wgs84 = (MapPoint)GeometryEngine.Project(point, SpatialReferences.Wgs84);
				lines.Append(Environment.NewLine).Append(string.Format(CultureInfo.InvariantCulture, "  {0:0.#####},{1:0.#####}", wgs84.Y, wgs84.X));
				if (drawn)
				{
					Point at = map.LocationToScreen(point);
					lines.Append(string.Format(CultureInfo.InvariantCulture, " at {0:0},{1:0}", at.X, at.Y));
				}
				List<string> kept = KeptAt(point, page);
				if (kept.Count > 0)
				{
					lines.Append(": ").Append(string.Join(", ", kept));
				}
			}
			return lines.ToString();
		}

		/// <summary>What a page's map point dictionary holds for the point, each item by its Number.</summary>
		private static List<string> KeptAt(MapPoint point, Page page)
		{
			for (Type type = page?.GetType(); type != null && type != typeof(Page); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					if (field.FieldType.IsGenericType && field.FieldType.GetGenericArguments()[0] == typeof(MapPoint)
						&& field.GetValue(page) is IDictionary points && points.Contains(point))
					{
						object value = points[point];
						IEnumerable items = value is IEnumerable many && !(value is string) ? many : new[] { value };
						return items.Cast<object>().Select(i => (i?.GetType().GetProperty("Number")?.GetValue(i) ?? i)?.ToString()).ToList();
					}
				}
			}
			return new List<string>();
		}

		/// <summary>A placeholder or title in brackets, unless it is already the element's address.</summary>
		private static string Placeholder(string placeholder, string address)
		{
			return string.IsNullOrEmpty(placeholder) || placeholder == address ? string.Empty : $" ({placeholder})";
		}
	}
}
