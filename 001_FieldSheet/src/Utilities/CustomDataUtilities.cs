/*
 * Builds, checks and saves the custom-field section of a work order form. PopulateCustomData reads
 * field definitions, groups and codes from DataCache and the work order's stored values, then
 * fills a StackLayout with one vertical StackLayout per group, holding captions and one input per
 * field. The other methods walk that same two-level layout and rely on its shape: a
 * CustomDataFormFieldBehavior is the first behavior on every input, and a date-time field is a
 * Grid with its date picker added first and its time picker second.
 * DetermineIfCustomDataFormIsDirty and HasMissingRequiredCustomDataInForm read the inputs, and
 * CustomDataFormToWorkOrder writes them back as new, changed or delete-marked records.
 * HasMissingRequiredCustomData and RestoreValuesFromServer work on the WorkOrder alone, without
 * the layout.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Xamarin.Forms;
using FieldSheet.Behaviors;
using Ixrolia.Xamarin.CustomControls;
using Ixrolia.Xamarin.Behaviors;
using FieldSheet.Models;
using FieldSheet.Models.WorkOrderDeep;
using CustomDataBase = FieldSheet.Models.WorkOrderDeep.CustomDataBase;
using FieldSheet.Services;
using FieldSheet.ViewModels;

namespace FieldSheet.Utilities
{
	/// <summary>
	/// Holds only static members and no instance state, so every call works on the layout, view
	/// model and work order passed in, or on the shared DataCache.
	/// </summary>
	public class CustomDataUtilities
	{
		public static readonly float MinimumGalrotiaMobileVersion = 2019.1f;

		/// <summary>
		/// Reads the add-work-order-with-custom-data setting and returns false when it is null or
		/// empty. Any other value goes to bool.Parse, which accepts only "True" or "False" in any
		/// case, with surrounding whitespace allowed, and throws FormatException for anything else
		/// such as "1" or "yes".
		/// </summary>
		public static bool CustomDataIsEnabled()
		{
			var customDataIsEnabled = false;
            var customDataIsEnabledSettingString = FieldSheetApp.FieldSheetSettings.GetSettingStringValue(FieldSheetSettingsKeys.IS_ADD_WORKORDER_WITH_CUSTOM_DATA_AVAILABLE);
            if (!string.IsNullOrEmpty(customDataIsEnabledSettingString))
            {  
                customDataIsEnabled = bool.Parse(customDataIsEnabledSettingString);
            }

			return customDataIsEnabled;
		}

		/// <summary>
		/// Returns the allowed codes for one field, ordered by Id, as a deferred LINQ query over
		/// the DataCache lists. The query runs again on each enumeration. PopulateCustomData builds
		/// picker rows from it and CustomDataFormToWorkOrder maps a picker index back through it,
		/// so both see the same order only while the cache is unchanged.
		/// </summary>
		public static IEnumerable<CustomCodeBase> LookupCustomCodes(CustomFieldBase workOrderCustomField)
		{
			IEnumerable<CustomCodeBase> customCodes = null;

			// Each field kind filters its own code list. Activity codes must match ActivityId and
			// field name, global codes match on name alone, and servicing-department codes must
			// match ServicingDepartmentId and name.
			if (workOrderCustomField is WorkOrderCustomFieldActivity)
			{
				var workOrderCustomFieldActivity = workOrderCustomField as WorkOrderCustomFieldActivity;
                customCodes = from wocca in DataCache.WorkOrderCustomCodeActivities
							  where wocca.ActivityId == workOrderCustomFieldActivity.ActivityId && wocca.CustomFieldName == workOrderCustomFieldActivity.Name
							  orderby wocca.Id
							  select wocca;
			}
			else if (workOrderCustomField is WorkOrderCustomFieldGlobal)
			{
				var workOrderCustomFieldGlobal = workOrderCustomField as WorkOrderCustomFieldGlobal;
                customCodes = from woccg in DataCache.WorkOrderCustomCodeGlobals
							  where woccg.CustomFieldName == workOrderCustomFieldGlobal.Name
							  orderby woccg.Id
							  select woccg;
			}
			else if (workOrderCustomField is WorkOrderCustomFieldServicingDepartment)
			{
				var workOrderCustomFieldServicingDepartment = workOrderCustomField as WorkOrderCustomFieldServicingDepartment;
                customCodes = from woccsd in DataCache.WorkOrderCustomCodeServicingDepartments
							  where woccsd.ServicingDepartmentId == workOrderCustomFieldServicingDepartment.ServicingDepartmentId && woccsd.CustomFieldName == workOrderCustomFieldServicingDepartment.Name
							  orderby woccsd.Id
							  select woccsd;
			}

			// Stays null for any field that is not one of the three kinds handled above. Callers
			// check for null before enumerating, and IndexOfCustomCode then returns -1.
			return customCodes;
		}

        /// <summary>
        /// Rebuilds the whole custom data UI for one department and activity. Old children are
        /// removed and both view-model flags are reset first, so every early return leaves an
        /// empty, hidden section with no dirty state.
        /// </summary>
        public static void PopulateCustomData(StackLayout customDataStackLayout, WorkOrder workOrder, int servicingDepartmentId, int activityId, IWorkOrderCustomDataViewModel viewModel, IsDirtyChangedEventHandler customDataFormFieldIsDirtyHandler, bool doShowOnlyRequiredFields)
		{
			customDataStackLayout.Children.Clear();
			viewModel.HasDirtyCustomData = false;
			viewModel.DoShowCustomData = false;

			// Work stops here when either id is zero or negative, after the clear and reset above.
			if (servicingDepartmentId <= 0)
			{
				return;
			}
			if (activityId <= 0)
			{
				return;
			}

			// Get custom data from cache
			var customDataFieldGroupByPrimaryKey = new Dictionary<int, WorkOrderCustomFieldGroup>();

			// Dictionary.Add throws on a repeated key, so cached group Ids must be unique and none
			// may be -1, which the generic group below takes.
			foreach (var customDataFieldGroup in DataCache.WorkOrderCustomFieldGroups)
			{
				customDataFieldGroupByPrimaryKey.Add(customDataFieldGroup.Id, customDataFieldGroup);
			}

			// Add generic category so that Visual Opening Reports, that don't have categories, will still function
			var genericGroup = new WorkOrderCustomFieldGroup
			{
				Id = -1,
				Name = "",
				Priority = int.MaxValue 
			};
			// Priority int.MaxValue makes the generic group sort after every cached group. Its
			// empty Name means no category caption is drawn for it.
			customDataFieldGroupByPrimaryKey.Add(genericGroup.Id, genericGroup);

			// Combine custom data and get just the custom data for this task/department.
			var customDataForTaskDepartment = new List<WorkOrderCustomFieldBase>();
			// Collects the candidate fields from three sources: activity fields for this
			// activityId, every global field, and servicing-department fields for this
			// servicingDepartmentId.
			customDataForTaskDepartment.AddRange(from wocfa in DataCache.WorkOrderCustomFieldActivitiesByPrimaryKey.Values
                                                 where wocfa.ActivityId == activityId
												 select wocfa);
            customDataForTaskDepartment.AddRange(DataCache.WorkOrderCustomFieldGlobalsByPrimaryKey.Values);
            customDataForTaskDepartment.AddRange(from wocfsd in DataCache.WorkOrderCustomFieldServicingDepartmentsByPrimaryKey.Values
												 where wocfsd.ServicingDepartmentId == servicingDepartmentId
												 select wocfsd);

			// In required-only mode, fields not marked IsRequired are dropped here. The count
			// check below then hides the section when no field is left.
			if (doShowOnlyRequiredFields)
			{
				var requiredCustomDataForTaskDepartment = new List<WorkOrderCustomFieldBase>();
				foreach (var workOrderCustomFieldBase in customDataForTaskDepartment)
				{
					if (workOrderCustomFieldBase.IsRequired)
					{
						requiredCustomDataForTaskDepartment.Add(workOrderCustomFieldBase);
					}
				}

				customDataForTaskDepartment = requiredCustomDataForTaskDepartment;
			}

			if (customDataForTaskDepartment.Count > 0)
			{
				viewModel.DoShowCustomData = true;
			}
			else
			{
				viewModel.DoShowCustomData = false;
				return;
			}

			// Organize custom data forms by category
			var workOrderCustomFieldsByGroup = new Dictionary<int, List<WorkOrderCustomFieldBase>>();

			// Groups fields by WorkOrderCustomFieldGroupId. A field whose group id is neither
			// cached nor -1 is skipped with continue and never shown.
			foreach (var customField in customDataForTaskDepartment)
			{
				if (!workOrderCustomFieldsByGroup.ContainsKey(customField.WorkOrderCustomFieldGroupId))
				{
					if (!customDataFieldGroupByPrimaryKey.ContainsKey(customField.WorkOrderCustomFieldGroupId))
					{
						continue;
					}

					workOrderCustomFieldsByGroup.Add(customField.WorkOrderCustomFieldGroupId, new List<WorkOrderCustomFieldBase>());
				}

				var fieldsInGroup = workOrderCustomFieldsByGroup[customField.WorkOrderCustomFieldGroupId];
				fieldsInGroup.Add(customField);

			}
			// Sort the custom data forms within each category (group)
			foreach (var key in workOrderCustomFieldsByGroup.Keys.ToList())
			{
				var customDataCategory = workOrderCustomFieldsByGroup[key];

                // Orders fields in each group by Priority, with Name breaking ties. For example,
                // priorities 2 "Depth" and 1 "Width" give Width first, and two fields at priority
                // 1 show in alphabetical order. Keys.ToList() takes a snapshot, so assigning to a
                // key does not change the collection being enumerated.
                workOrderCustomFieldsByGroup[key] = (from wocf in customDataCategory
                                                          orderby wocf.Priority, wocf.Name
                                                          select wocf).ToList();
			}

			// Get a list of custom data groups
			var customDataFieldGroups = new List<WorkOrderCustomFieldGroup>();

			// Only groups that kept at least one field reach this list, so empty categories get no
			// caption, spacer or divider.
			foreach (var groupId in workOrderCustomFieldsByGroup.Keys)
			{
				customDataFieldGroups.Add(customDataFieldGroupByPrimaryKey[groupId]);
			}

			// Groups use the same ordering as fields, Priority first and then Name.
			var sortedCustomDataConfigGroups = (from wocg in customDataFieldGroups
											    orderby wocg.Priority, wocg.Name
											    select wocg).ToList();

			// A fixed en-US TextInfo keeps title casing the same on any device culture.
			// ToTitleCase leaves all-capital words alone, so "PUMP status" becomes "PUMP Status".
			TextInfo ti = new CultureInfo("en-US", false).TextInfo;

			foreach (var customDataGroup in sortedCustomDataConfigGroups)
			{
				// Each group gets its own child StackLayout. The form-walking methods below expect
				// every direct child of customDataStackLayout to be one of these.
				var customDataCategoryStackLayout = new StackLayout { Spacing = 0, Orientation = StackOrientation.Vertical, VerticalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true } };

				// Adds the 16-point spacer only between categories. The first category is added
				// while the parent is still empty, so it gets none.
				if (customDataStackLayout.Children.Count > 0)
				{
					var spacer = new Label { Text = "" };
					spacer.Margin = new Thickness(0, 16, 0, 0);
					spacer.Style = (Style)Application.Current.Resources["IxroliaSmallLabelText"];
					customDataCategoryStackLayout.Children.Add(spacer);
				}

				if (!string.IsNullOrWhiteSpace(customDataGroup.Name))
				{
					Label categoryLabel = new Label
					{
						Text = ti.ToTitleCase(customDataGroup.Name),
						HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Start }
					};
					categoryLabel.Style = (Style)Application.Current.Resources["IxroliaSmallLabelText"];
					customDataCategoryStackLayout.Children.Add(categoryLabel);
				}

				// Draws the divider only when two or more groups are shown, so a form with a
				// single group has no divider.
				if (sortedCustomDataConfigGroups.Count > 1)
				{
					BoxView divider = new BoxView();
					divider.Margin = new Thickness(0, 8, 0, 8);
					divider.HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true };
					divider.Style = (Style)Application.Current.Resources["IxroliaDividerBoxView"];
					customDataCategoryStackLayout.Children.Add(divider);
				}

				foreach (var customDataForm in workOrderCustomFieldsByGroup[customDataGroup.Id])
				{
					// Caption for the field: the title-cased name in one span, followed by a
					// separately colored "*" span when the field is required.
					var customDataFormFieldLabel = new Label();
					customDataFormFieldLabel.Margin = new Thickness(0, 8, 0, 4);
					customDataFormFieldLabel.HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Start };
					customDataFormFieldLabel.Style = (Style)Application.Current.Resources["IxroliaSmallLabelText"];
					var customDataScrollLabelFormattedString = new FormattedString();
					customDataFormFieldLabel.FormattedText = customDataScrollLabelFormattedString;
					var customDataFormFieldLabel1 = new Span
					{
						Text = ti.ToTitleCase(customDataForm.Name),
						Style = (Style)Application.Current.Resources["IxroliaSmallSpanText"]
					};
					customDataScrollLabelFormattedString.Spans.Add(customDataFormFieldLabel1);

					if (customDataForm.IsRequired)
					{
						var customDataFormFieldLabel2 = new Span
						{
							Text = "*",
							TextColor = (Color)Application.Current.Resources["IsRequiredAsteriskColor"],
							Style = (Style)Application.Current.Resources["IxroliaSmallSpanText"]
						};

						customDataScrollLabelFormattedString.Spans.Add(customDataFormFieldLabel2);
					}

					customDataCategoryStackLayout.Children.Add(customDataFormFieldLabel);

					// there are three custom data types: activity (WorkOrderDeep.CustomDataActivity), global (WorkOrderDeep.CustomDataGlobal), and servicing department (WorkOrderDeep.CustomDataServicingDepartment)
					// depending on the custom data type, we check corresponding key names in workOrder object in order to get value from app local storage
					// in order to assign the corresponding custom data to the generic customDataForm, we check the instance type, cast it, and then assigns the corresponding value to the generic variable
					CustomDataBase defaultCustomDataForForm = null;
					// Finds the work order's stored value for this field by name, in the list that
					// matches the field kind. This is the same matching LookupCustomData uses when
					// saving.
					switch (customDataForm) {
						case WorkOrderCustomFieldActivity customField:
                            defaultCustomDataForForm = workOrder.CustomDataActivities.Where(wocda => wocda.CustomFieldName == customDataForm.Name).FirstOrDefault();
                            break;
                        
						case WorkOrderCustomFieldGlobal customField:
                            defaultCustomDataForForm = workOrder.CustomDataGlobals.Where(wocdg => wocdg.CustomFieldName == customDataForm.Name).FirstOrDefault();
                            break;
                        
						case WorkOrderCustomFieldServicingDepartment customField:
                            defaultCustomDataForForm = workOrder.CustomDataServicingDepartments.Where(wocdsd => wocdsd.CustomFieldName == customDataForm.Name).FirstOrDefault();
                            break;
                        
						default:
                            break;
                    }

					// A stored value that is marked for delete is treated as absent, so the input
					// starts from the configured default.
					if (defaultCustomDataForForm != null && defaultCustomDataForForm.IsMarkedForDelete) {   
						defaultCustomDataForForm = null;
					}

					// One behavior per input holds the field definition and the value shown at
					// build time. It must be added to the input before any other behavior, because
					// the other methods read it as Behaviors[0].
					var customDataFormFieldBehavior = new CustomDataFormFieldBehavior();
					customDataFormFieldBehavior.CustomField = customDataForm;
					customDataFormFieldBehavior.IsDirtyChangedEventHandler += customDataFormFieldIsDirtyHandler;

					// Type decides the control: AnyValueAllowed gets a typed free input, and
					// OnlyCustomCodesAllowed gets a picker of codes. Other types add only the
					// caption.
					switch (customDataForm.Type)
					{
						case CustomFieldBase.TypeEnum.AnyValueAllowed:
							{
								switch (customDataForm.DataTypeClassification)
								{
									case CustomFieldBase.DataTypeClassificationEnum.CharacterString:
										{
											// Starts from an empty string, then uses the stored
											// value if there is one, otherwise the field's default
											// when that default is not blank.
											var datumValue = "";
											if (defaultCustomDataForForm != null)
											{
												datumValue = defaultCustomDataForForm.StringValue;
											}
											else if (!string.IsNullOrWhiteSpace(customDataForm.DefaultStringValue))
											{
												datumValue = customDataForm.DefaultStringValue;
											}

											var customDataFormFieldEntry = new CustomEntry
											{
												Text = datumValue,
												Placeholder = customDataForm.Description,
												PlaceholderColor = Color.LightGray,
												HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true },
												IsEnabled = customDataForm.IsEnabled
											};
											customDataFormFieldEntry.Style = (Style)Application.Current.Resources["IxroliaEntryText"];
											// OriginalValue is taken from the control after it is
											// set up, so the dirty check compares against exactly
											// what was first shown.
											customDataFormFieldBehavior.OriginalValue = customDataFormFieldEntry.Text;
											customDataFormFieldEntry.Behaviors.Add(customDataFormFieldBehavior);

											// A DataTypeLength of zero or less means no length
											// limit is attached.
											if (customDataForm.DataTypeLength > 0)
											{
												var customDataFormFieldEntryLengthValidator = new EntryLengthValidator { MaxLength = customDataForm.DataTypeLength };
												customDataFormFieldEntry.Behaviors.Add(customDataFormFieldEntryLengthValidator);
											}

											customDataCategoryStackLayout.Children.Add(customDataFormFieldEntry);
										}
										break;
									case CustomFieldBase.DataTypeClassificationEnum.ApproximateNumeric:
										{
											var datumValue = "";
											if (defaultCustomDataForForm != null)
											{
												// double.MinValue serves as "no default" for
												// numbers. The stored value is formatted with the
												// device culture's ToString.
												datumValue = defaultCustomDataForForm.NumericValue.ToString();
											}
											else if (customDataForm.DefaultNumericValue != double.MinValue)
											{
												datumValue = customDataForm.DefaultNumericValue.ToString();
											}

											// Approximate numbers get a placeholder and a
											// precision behavior with scale 0, so the hint shows
											// digits only, with no decimal places.
											var customDataFormFieldEntry = new CustomEntry
											{
												Text = datumValue,
												Keyboard = Keyboard.Numeric,
												Placeholder = Formatters.GeneratePlaceholder((uint)customDataForm.DataTypePrecision, 0, '9'),
												PlaceholderColor = Color.LightGray,
												HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true },
												IsEnabled = customDataForm.IsEnabled
											};
											customDataFormFieldEntry.Style = (Style)Application.Current.Resources["IxroliaEntryText"];
											customDataFormFieldBehavior.OriginalValue = customDataFormFieldEntry.Text;
											customDataFormFieldEntry.Behaviors.Add(customDataFormFieldBehavior);
											var customDataFormFieldNumericalEntryBehavior = new EntryNumericPrecisionAndScaleBehavior();
											customDataFormFieldNumericalEntryBehavior.DataTypePrecision = (uint)customDataForm.DataTypePrecision;
											customDataFormFieldNumericalEntryBehavior.DataTypeScale = 0;
											customDataFormFieldEntry.Behaviors.Add(customDataFormFieldNumericalEntryBehavior);
											customDataCategoryStackLayout.Children.Add(customDataFormFieldEntry);
										}
										break;
									case CustomFieldBase.DataTypeClassificationEnum.ExactNumeric:
										{
											var datumValue = "";
											if (defaultCustomDataForForm != null)
											{
												// A fresh NumberFormatInfo with NumberDecimalDigits
												// set to the field's scale makes "{0:F}" pad or
												// round to that many places with "." as the
												// separator. For example, scale 2 and 3.5 give
												// "3.50", and scale 0 and 7.6 give "8".
												datumValue = string.Format(new NumberFormatInfo { NumberDecimalDigits = customDataForm.DataTypeScale }, "{0:F}", new decimal(defaultCustomDataForForm.NumericValue));
											}
											else if (customDataForm.DefaultNumericValue != double.MinValue)
											{
												datumValue = string.Format(new NumberFormatInfo { NumberDecimalDigits = customDataForm.DataTypeScale }, "{0:F}", new decimal(customDataForm.DefaultNumericValue));
											}

											// Exact numbers use both precision and scale, for the
											// placeholder and for the input behavior.
											var customDataFormFieldEntry = new CustomEntry
											{
												Text = datumValue,
												Keyboard = Keyboard.Numeric,
												Placeholder = Formatters.GeneratePlaceholder((uint)customDataForm.DataTypePrecision, (uint)customDataForm.DataTypeScale, '9'),
												PlaceholderColor = Color.LightGray,
												IsEnabled = customDataForm.IsEnabled,
												HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true }
											};
											customDataFormFieldEntry.Style = (Style)Application.Current.Resources["IxroliaEntryText"];
											customDataFormFieldBehavior.OriginalValue = customDataFormFieldEntry.Text;
											customDataFormFieldEntry.Behaviors.Add(customDataFormFieldBehavior);
											var customDataFormFieldNumericalEntryBehavior = new EntryNumericPrecisionAndScaleBehavior();
											customDataFormFieldNumericalEntryBehavior.DataTypePrecision = (uint)customDataForm.DataTypePrecision;
											customDataFormFieldNumericalEntryBehavior.DataTypeScale = (uint)customDataForm.DataTypeScale;
											customDataFormFieldEntry.Behaviors.Add(customDataFormFieldNumericalEntryBehavior);
											customDataCategoryStackLayout.Children.Add(customDataFormFieldEntry);
										}
										break;
									case CustomFieldBase.DataTypeClassificationEnum.Date:
										{
											// CustomDatePicker.MinValue stands for "no date"
											// throughout this class. DateTime.MinValue is how a
											// definition marks that it has no default.
											var datumValue = CustomDatePicker.MinValue;
											if (defaultCustomDataForForm != null)
											{
												datumValue = defaultCustomDataForForm.DateTimeValue;
											}
											else if (customDataForm.DefaultDateTimeValue != DateTime.MinValue)
											{
												datumValue = customDataForm.DefaultDateTimeValue;
											}

											var customDataFormFieldDatePicker = new CustomDatePicker
											{
												Date = datumValue,
												PlaceholderColor = Color.LightGray,
												Format = "MM/dd/yyyy",
												IsEnabled = customDataForm.IsEnabled,
												HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true },
											};
											customDataFormFieldDatePicker.Style = (Style)Application.Current.Resources["IxroliaDatePickerText"];
											// The date picker's OriginalValue is a DateTime, while
											// entries use strings and pickers use ints. The
											// behavior compares whatever type it was given.
											customDataFormFieldBehavior.OriginalValue = customDataFormFieldDatePicker.Date;
											customDataFormFieldDatePicker.Behaviors.Add(customDataFormFieldBehavior);
											customDataCategoryStackLayout.Children.Add(customDataFormFieldDatePicker);
										}
										break;
									case CustomFieldBase.DataTypeClassificationEnum.DateTime:
										{
											// A date-time field is split into a date picker and a
											// time picker placed side by side in a two-column
											// Grid.
											var datumValueDate = CustomDatePicker.MinValue;
											var now = DateTime.Now;
											// The time starts at the current hour and minute but
											// is only marked defined when a date exists. For
											// example, an empty field opened at 14:37 holds 14:37
											// with IsTimeDefined false.
											var datumValueTime = new TimeSpan(now.Hour, now.Minute, 0);
											if (defaultCustomDataForForm != null)
											{
												datumValueDate = defaultCustomDataForForm.DateTimeValue.Date;
												// Stored or default values are split into a date
												// part and an hour-minute-second TimeSpan. Fractions
												// of a second are dropped.
												datumValueTime = new TimeSpan(defaultCustomDataForForm.DateTimeValue.Hour, defaultCustomDataForForm.DateTimeValue.Minute, defaultCustomDataForForm.DateTimeValue.Second);
											}
											else if (customDataForm.DefaultDateTimeValue != DateTime.MinValue)
											{
												datumValueDate = customDataForm.DefaultDateTimeValue.Date;
												datumValueTime = new TimeSpan(customDataForm.DefaultDateTimeValue.Hour, customDataForm.DefaultDateTimeValue.Minute, customDataForm.DefaultDateTimeValue.Second);
											}

											var customDataFormGrid = new Grid
											{
												HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true },
												BackgroundColor = Color.White
											};
											customDataFormGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
											customDataFormGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });

											customDataFormGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

											var customDataFormFieldDatePicker = new CustomDatePicker
											{
												Date = datumValueDate,
												PlaceholderColor = Color.LightGray,
												Format = "MM/dd/yyyy",
												IsEnabled = customDataForm.IsEnabled,
												HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true },
											};
											customDataFormFieldDatePicker.Style = (Style)Application.Current.Resources["IxroliaDatePickerText"];
											customDataFormFieldBehavior.OriginalValue = customDataFormFieldDatePicker.Date;
											customDataFormFieldDatePicker.Behaviors.Add(customDataFormFieldBehavior);
											// The date picker goes in column 0 and the time picker
											// in column 1. The handlers and the form walkers reach
											// them as Grid.Children[0] and [1], so this order must
											// be kept.
											customDataFormFieldDatePicker.DateSelected += CustomDataDateTimeDateSelected;
											customDataFormGrid.Children.Add(customDataFormFieldDatePicker, 0, 0);

											var customDataFormFieldTimePicker = new CustomTimePicker
											{
												Time = datumValueTime,
												IsTimeDefined = datumValueDate != CustomDatePicker.MinValue,
												Placeholder = "hh:mm AM/PM",
												PlaceholderColor = Color.LightGray,
												UsesDateTimeFormat = true,
												IsEnabled = customDataForm.IsEnabled,
												HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true },
											};
											customDataFormFieldTimePicker.Style = (Style)Application.Current.Resources["IxroliaTimePickerText"];
											// The time picker gets a second behavior instance of
											// its own, so date and time each keep their own
											// OriginalValue and dirty state. Only the date
											// picker's behavior is reached through the Grid when
											// saving.
											customDataFormFieldBehavior = new CustomDataFormFieldBehavior();
											customDataFormFieldBehavior.CustomField = customDataForm;
											customDataFormFieldBehavior.IsDirtyChangedEventHandler += customDataFormFieldIsDirtyHandler;

											// An undefined time records TimeSpan.MinValue as its
											// original value, rather than the placeholder time the
											// picker holds.
											if (customDataFormFieldTimePicker.IsTimeDefined)
											{
												customDataFormFieldBehavior.OriginalValue = customDataFormFieldTimePicker.Time;
											}
											else
											{
												customDataFormFieldBehavior.OriginalValue = TimeSpan.MinValue;
											}

											customDataFormFieldTimePicker.Behaviors.Add(customDataFormFieldBehavior);

											// The date and time handlers keep the pair consistent:
											// either both parts are set or neither is.
											customDataFormFieldTimePicker.Unfocused += CustomDataDateTimeTimeUnfocused;
											customDataFormGrid.Children.Add(customDataFormFieldTimePicker, 1, 0);

											customDataCategoryStackLayout.Children.Add(customDataFormGrid);
										}
										break;
									case CustomFieldBase.DataTypeClassificationEnum.Time:
										{
											// Time fields start at zero. A stored
											// TimeSpan.MinValue is also coerced to zero below.
											var datumValue = new TimeSpan(0);
											if (defaultCustomDataForForm != null)
											{
												datumValue = defaultCustomDataForForm.TimeValue;
											}
											else if (customDataForm.DefaultTimeValue != TimeSpan.MinValue)
											{
												datumValue = customDataForm.DefaultTimeValue;
											}

											if (datumValue == TimeSpan.MinValue)
											{
												datumValue = new TimeSpan(0);
											}


											// IsTimeDefined requires Ticks greater than zero, so a
											// value of exactly 00:00 shows as unset and is not
											// saved as a time.
											var customDataFormFieldTimePicker = new CustomTimePicker
											{
												Time = datumValue,
												IsTimeDefined = datumValue.Ticks > 0,
												Placeholder = "hh:mm AM/PM",
												PlaceholderColor = Color.LightGray,
												UsesDateTimeFormat = true,
												IsEnabled = customDataForm.IsEnabled,
												HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true },
											};
											customDataFormFieldTimePicker.Style = (Style)Application.Current.Resources["IxroliaTimePickerText"];
											if (customDataFormFieldTimePicker.IsTimeDefined)
											{
												customDataFormFieldBehavior.OriginalValue = customDataFormFieldTimePicker.Time;
											}
											else
											{
												customDataFormFieldBehavior.OriginalValue = TimeSpan.MinValue;
											}

											customDataFormFieldTimePicker.Behaviors.Add(customDataFormFieldBehavior);
											customDataCategoryStackLayout.Children.Add(customDataFormFieldTimePicker);
										}
										break;
                                }
							}
							break;
						case CustomFieldBase.TypeEnum.OnlyCustomCodesAllowed:
							{
								// Codes come from the same lookup that CustomDataFormToWorkOrder
								// uses when saving, so a picker position maps to the same code in
								// both places.
								var customCodes = CustomDataUtilities.LookupCustomCodes(customDataForm);
								var customCodeDescriptions = new List<string>();
								// Row 0 is a blank entry, so code n (counting from 0) appears at
								// picker index n + 1. Index 0 or -1 both mean nothing is chosen.
								customCodeDescriptions.Add("");
								if (customCodes != null)
								{
									foreach (var customCode in customCodes)
									{
										var description = new StringBuilder();
										description.Append("(");

										// Each row reads "(value) description", with the value
										// formatted by the field's data type. For example, a
										// numeric code 12 with scale 1 and description "Low" gives
										// "(12.0) Low".
										switch (customDataForm.DataTypeClassification)
										{
											case CustomFieldBase.DataTypeClassificationEnum.ApproximateNumeric:
											case CustomFieldBase.DataTypeClassificationEnum.ExactNumeric:
												description.Append(string.Format(new NumberFormatInfo { NumberDecimalDigits = customDataForm.DataTypeScale }, "{0:F}", new decimal(customCode.NumericValue)));
												break;
											case CustomFieldBase.DataTypeClassificationEnum.CharacterString:
												description.Append(customCode.StringValue);
												break;
											case CustomFieldBase.DataTypeClassificationEnum.Date:
												// Date and date-time codes use fixed US-style
												// month/day/year patterns, and date-time adds a
												// 12-hour clock with AM/PM.
												description.Append(string.Format("{0:MM/dd/yyyy}", customCode.DateTimeValue));
												break;
											case CustomFieldBase.DataTypeClassificationEnum.DateTime:
												description.Append(string.Format("{0:MM/dd/yyyy hh:mm tt}", customCode.DateTimeValue));
												break;
											case CustomFieldBase.DataTypeClassificationEnum.Time:
												// A time code is added to today's date only so it
												// can be formatted with a 12-hour "hh:mm tt"
												// pattern. For example, 13:05 shows as "01:05 PM".
												var datumValue = DateTime.Today.Add(customCode.TimeValue);
												description.Append(datumValue.ToString("hh:mm tt"));
												break;
                                        }

										description.Append(") ");
										description.Append(customCode.Description);

										customCodeDescriptions.Add(description.ToString());
									}
								}

								// Starts at -1, meaning no selection, which is what remains when
								// the stored or default code is not in the current list.
								var customCodeIndexForCustomData = -1;
								if (defaultCustomDataForForm != null)
								{
									// The stored CustomCodeId is mapped to the position of that
									// code in the picker list. The save path below maps the
									// position back to the code's Id.
									customCodeIndexForCustomData = IndexOfCustomCode(customCodes, defaultCustomDataForForm.CustomCodeId);
								}
								else if (customDataForm.DefaultCustomCodeId > 0)
								{
									customCodeIndexForCustomData = IndexOfCustomCode(customCodes, customDataForm.DefaultCustomCodeId);
								}

								// The field Description becomes the picker title, where text
								// inputs use it as the placeholder.
								var customDataFormFieldPicker = new CustomPicker
								{
									Title = customDataForm.Description,
									IsEnabled = customDataForm.IsEnabled,
									HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true },
								};
								customDataFormFieldPicker.Style = (Style)Application.Current.Resources["IxroliaPickerText"];
								customDataFormFieldPicker.ItemsSource = customCodeDescriptions;
								customDataFormFieldPicker.SelectedIndex = customCodeIndexForCustomData;

								// For pickers the original value is the selected index. Setting
								// ItemsSource before SelectedIndex lets the index refer to a
								// filled list.
								customDataFormFieldBehavior.OriginalValue = customDataFormFieldPicker.SelectedIndex;
				                customDataFormFieldPicker.Behaviors.Add(customDataFormFieldBehavior);
								customDataCategoryStackLayout.Children.Add(customDataFormFieldPicker);
							}
							break;
						default:
							break;
					}
				}

				customDataStackLayout.Children.Add(customDataCategoryStackLayout);
			}
		}

		/// <summary>
		/// Checks whether any input differs from its original value, and shows or hides the page's
		/// back button only when the overall state changes from clean to dirty or the reverse. The
		/// result is then stored in viewModel.HasDirtyCustomData.
		/// </summary>
		public static void DetermineIfCustomDataFormIsDirty(StackLayout customDataStackLayout, IWorkOrderCustomDataViewModel viewModel, Page page)
		{
			var customDataFormIsDirty = false;
			// Every direct child is cast to StackLayout, relying on the layout built by
			// PopulateCustomData.
			foreach (var customDataCategoryStackLayout in customDataStackLayout.Children)
			{
				var customDataCategoryStackLayout1 = customDataCategoryStackLayout as StackLayout;
				foreach (var customDataFormFieldTypedView in customDataCategoryStackLayout1.Children)
				{
					CustomDataFormFieldBehavior customDataFormFieldBehavior = null;

					// For a date-time Grid, the date behavior is checked first and then the time
					// behavior. Either one being dirty makes the form dirty.
					if (customDataFormFieldTypedView is Grid)
					{
						var customDataFormGrid = customDataFormFieldTypedView as Grid;
						var customDataFormFieldDatePicker = (CustomDatePicker)customDataFormGrid.Children[0];
						customDataFormFieldBehavior = (CustomDataFormFieldBehavior)customDataFormFieldDatePicker.Behaviors[0];
						if (customDataFormFieldBehavior.IsDirty)
						{
							customDataFormIsDirty = true;
							break;
						}
						var customDataFormFieldTimePicker = (CustomTimePicker)customDataFormGrid.Children[1];
						customDataFormFieldBehavior = (CustomDataFormFieldBehavior)customDataFormFieldTimePicker.Behaviors[0];
						if (customDataFormFieldBehavior.IsDirty)
						{
							customDataFormIsDirty = true;
							break;
						}
					}
					else if (customDataFormFieldTypedView is CustomEntry || customDataFormFieldTypedView is CustomPicker || customDataFormFieldTypedView is CustomDatePicker || customDataFormFieldTypedView is CustomTimePicker)
					{
						// Captions and dividers match none of the type checks and are passed over.
						// The first dirty input stops the inner loop, and the check below then
						// stops the outer loop.
						customDataFormFieldBehavior = (CustomDataFormFieldBehavior)customDataFormFieldTypedView.Behaviors[0];
						if (customDataFormFieldBehavior.IsDirty)
						{
							customDataFormIsDirty = true;
							break;
						}
					}
				}

				if (customDataFormIsDirty)
				{
					break;
				}
			}

			// The back button is hidden when the form first becomes dirty and shown again once it
			// is clean. Calls that find no change leave the button alone.
			if (!viewModel.HasDirtyCustomData && customDataFormIsDirty)
			{
				Xamarin.Forms.NavigationPage.SetHasBackButton(page, false);
			}
			else if (viewModel.HasDirtyCustomData && !customDataFormIsDirty)
			{
				Xamarin.Forms.NavigationPage.SetHasBackButton(page, true);
			}
			viewModel.HasDirtyCustomData = customDataFormIsDirty;
		}

		/// <summary>
		/// Runs when a date is chosen in a date-time pair and finds its time picker through the
		/// shared Grid parent. Clearing the date to MinValue also clears the time. Setting a date
		/// while no time exists fills in the current hour and minute and moves focus to the time
		/// picker.
		/// </summary>
		public static void CustomDataDateTimeDateSelected(CustomDatePicker datePicker)
		{
			var grid = datePicker.Parent as Grid;
			var timePicker = grid.Children[1] as CustomTimePicker;
			if (datePicker.Date == CustomDatePicker.MinValue)
			{
				if (timePicker.IsTimeDefined)
				{
					timePicker.IsTimeDefined = false;
				}
			}
			else if (!timePicker.IsTimeDefined)
			{
				// Seconds are set to zero, so a date picked at 09:41:53 gets a time of 09:41.
				var now = DateTime.Now;
				timePicker.Time = new TimeSpan(now.Hour, now.Minute, 0);
				timePicker.IsTimeDefined = true;
                timePicker.Focus();
			}
		}

		/// <summary>
		/// Adapts the picker's event signature to the typed overload above, which
		/// PopulateCustomData subscribes to DateSelected.
		/// </summary>
		public static void CustomDataDateTimeDateSelected(object sender, EventArgs e)
		{
			CustomDataDateTimeDateSelected(sender as CustomDatePicker);
		}

		/// <summary>
		/// Runs when the time picker loses focus and mirrors the date handler. A defined time with
		/// no date sets the date to today and focuses the date picker. An undefined time clears any
		/// date, so a half-filled pair is not saved.
		/// </summary>
		public static void CustomDataDateTimeTimeUnfocused(object sender, EventArgs e)
		{
			var timePicker = sender as CustomTimePicker;
			var grid = timePicker.Parent as Grid;
			var datePicker = grid.Children[0] as CustomDatePicker;
			if (timePicker.IsTimeDefined)
			{
				if (datePicker.Date == CustomDatePicker.MinValue)
				{
					datePicker.Date = DateTime.Now.Date;
                    datePicker.Focus();
                }
			}
			else
			{
				if (datePicker.Date != CustomDatePicker.MinValue)
				{
					datePicker.Date = CustomDatePicker.MinValue;
				}
			}
		}

		/// <summary>
		/// Returns the first input, in on-screen order, whose field is required and empty, so the
		/// caller can point the user to it. Returns null when every required field has a value.
		/// Optional empty fields are ignored.
		/// </summary>
		public static View HasMissingRequiredCustomDataInForm(StackLayout customDataStackLayout)
		{
			foreach (var customDataCategoryStackLayout in customDataStackLayout.Children)
			{
				var customDataCategoryStackLayout1 = customDataCategoryStackLayout as StackLayout;
				foreach (var customDataFormFieldTypedView in customDataCategoryStackLayout1.Children)
				{
					// The behavior is fetched only for inputs that may need highlighting, except
					// in the Grid case. There it always comes from the date picker, whose
					// CustomField is the same definition as the time picker's.
					CustomDataFormFieldBehavior customDataFormFieldBehavior = null;
					View viewToHighlight = null;
					WorkOrderCustomFieldBase customField;

					// A date-time field counts as missing when its date is empty, or when the date
					// is set but the time is undefined. In that order, the date picker is the one
					// highlighted first.
					if (customDataFormFieldTypedView is Grid)
					{
						var customDataFormGrid = customDataFormFieldTypedView as Grid;
						var customDataFormFieldDatePicker = (CustomDatePicker)customDataFormGrid.Children[0];
						customDataFormFieldBehavior = (CustomDataFormFieldBehavior)customDataFormFieldDatePicker.Behaviors[0];
						if (customDataFormFieldDatePicker.Date == CustomDatePicker.MinValue)
						{
							viewToHighlight = customDataFormFieldDatePicker;
						}
						else
						{
							var customDataFormFieldTimePicker = (CustomTimePicker)customDataFormGrid.Children[1];
							if (!customDataFormFieldTimePicker.IsTimeDefined)
							{
								viewToHighlight = customDataFormFieldTimePicker;
							}
						}
					}
					else if (customDataFormFieldTypedView is CustomEntry)
					{
						var customDataFormFieldEntry = customDataFormFieldTypedView as CustomEntry;
						if (string.IsNullOrWhiteSpace(customDataFormFieldEntry.Text))
						{
							viewToHighlight = customDataFormFieldEntry;
							customDataFormFieldBehavior = (CustomDataFormFieldBehavior)customDataFormFieldEntry.Behaviors[0];
						}
					}
					else if (customDataFormFieldTypedView is CustomPicker)
					{
						var customDataFormFieldPicker = customDataFormFieldTypedView as CustomPicker;
						// Index 0 is the blank row and -1 is no selection, so both count as
						// missing.
						if (customDataFormFieldPicker.SelectedIndex <= 0)
						{
							viewToHighlight = customDataFormFieldPicker;
							customDataFormFieldBehavior = (CustomDataFormFieldBehavior)customDataFormFieldPicker.Behaviors[0];
						}
					}
					else if (customDataFormFieldTypedView is CustomDatePicker)
					{
						var customDataFormFieldDatePicker = customDataFormFieldTypedView as CustomDatePicker;
						if (customDataFormFieldDatePicker.Date == CustomDatePicker.MinValue)
						{
							viewToHighlight = customDataFormFieldDatePicker;
							customDataFormFieldBehavior = (CustomDataFormFieldBehavior)customDataFormFieldDatePicker.Behaviors[0];
						}
					}
					else if (customDataFormFieldTypedView is CustomTimePicker)
					{
						var customDataFormFieldTimePicker = customDataFormFieldTypedView as CustomTimePicker;
						if (!customDataFormFieldTimePicker.IsTimeDefined)
						{
							viewToHighlight = customDataFormFieldTimePicker;
							customDataFormFieldBehavior = (CustomDataFormFieldBehavior)customDataFormFieldTimePicker.Behaviors[0];
						}
					}

					if (customDataFormFieldBehavior != null)
					{
						customField = (WorkOrderCustomFieldBase)customDataFormFieldBehavior.CustomField;
						// A view is returned only when both conditions hold. An empty optional
						// field keeps the search going.
						if (customField.IsRequired && viewToHighlight != null)
						{
							return viewToHighlight;
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Writes every input in the layout back into the work order's custom data lists. It
		/// creates records for newly filled fields, revives records marked for delete, skips
		/// unchanged values, and marks cleared fields for delete. Each change clears the
		/// saved-to-server flags on the record and on CustomDataSyncTracker.
		/// </summary>
		public static void CustomDataFormToWorkOrder(StackLayout customDataStackLayout, IWorkOrderCustomDataViewModel viewModel, WorkOrder workOrder)
		{
			foreach (var customDataCategoryStackLayout in customDataStackLayout.Children)
			{
				var customDataCategoryStackLayout1 = customDataCategoryStackLayout as StackLayout;
				foreach (var customDataFormFieldTypedView in customDataCategoryStackLayout1.Children)
				{
					CustomDataFormFieldBehavior customDataFormFieldBehavior = null;
					bool hasValue = false;
					object value = null;
					WorkOrderCustomFieldBase customField;
					CustomDataBase customData = null;
					CustomEntry customDataFormFieldEntry;
					CustomPicker customDataFormFieldPicker;

					// Each branch sets hasValue and a boxed value whose type depends on the input.
					// Entries give a string, pickers give an int code Id, date and date-time give
					// a DateTime, and time gives a TimeSpan. The casts further down rely on this
					// pairing.
					if (customDataFormFieldTypedView is Grid)
					{
						var customDataFormGrid = customDataFormFieldTypedView as Grid;
						var customDataFormFieldDatePicker = (CustomDatePicker)customDataFormGrid.Children[0];
						customDataFormFieldBehavior = (CustomDataFormFieldBehavior)customDataFormFieldDatePicker.Behaviors[0];
						var customDataFormFieldTimePicker = (CustomTimePicker)customDataFormGrid.Children[1];
						// A date-time is saved only when both parts are set. It is the date plus
						// the time of day, so 03/14 with 08:30 gives 03/14 08:30:00.
						if (customDataFormFieldDatePicker.Date != CustomDatePicker.MinValue && customDataFormFieldTimePicker.IsTimeDefined)
						{
							hasValue = true;
							value = customDataFormFieldDatePicker.Date.Add(customDataFormFieldTimePicker.Time);
						}
					}
					else if (customDataFormFieldTypedView is CustomEntry)
					{
						customDataFormFieldEntry = customDataFormFieldTypedView as CustomEntry;
						customDataFormFieldBehavior = (CustomDataFormFieldBehavior)customDataFormFieldEntry.Behaviors[0];
						// Whitespace-only text counts as empty, and a field left that way is
						// delete-marked below if it had a record.
						if (!string.IsNullOrWhiteSpace(customDataFormFieldEntry.Text))
						{
							hasValue = true;
							value = customDataFormFieldEntry.Text;
						}
					}
					else if (customDataFormFieldTypedView is CustomPicker)
					{
						customDataFormFieldPicker = customDataFormFieldTypedView as CustomPicker;
						customDataFormFieldBehavior = (CustomDataFormFieldBehavior)customDataFormFieldPicker.Behaviors[0];
						if (customDataFormFieldPicker.SelectedIndex > 0)
						{
							// This step needs SelectedIndex to be at least 1. The blank row at
							// index 0 is why one is subtracted from the index.
							hasValue = true;
							// The Id of the code at the picker index, after the blank entry, is
							// what gets stored as CustomCodeId.
							value = LookupCustomCodes((WorkOrderCustomFieldBase)customDataFormFieldBehavior.CustomField).ElementAt(customDataFormFieldPicker.SelectedIndex - 1).Id;
						}
					}
					else if (customDataFormFieldTypedView is CustomDatePicker)
					{
						var customDataFormFieldDatePicker = customDataFormFieldTypedView as CustomDatePicker;
						customDataFormFieldBehavior = (CustomDataFormFieldBehavior)customDataFormFieldDatePicker.Behaviors[0];
						if (customDataFormFieldDatePicker.Date != CustomDatePicker.MinValue)
						{
							hasValue = true;
							value = customDataFormFieldDatePicker.Date;
						}
					}
					else if (customDataFormFieldTypedView is CustomTimePicker)
					{
						var customDataFormFieldTimePicker = customDataFormFieldTypedView as CustomTimePicker;
						customDataFormFieldBehavior = (CustomDataFormFieldBehavior)customDataFormFieldTimePicker.Behaviors[0];
						if (customDataFormFieldTimePicker.IsTimeDefined)
						{
							hasValue = true;
							value = customDataFormFieldTimePicker.Time;
						}
					}
					else
					{
						// Captions, spacers and dividers are not inputs, so they are skipped
						// before any record lookup.
						continue;
					}

					customField = (WorkOrderCustomFieldBase)customDataFormFieldBehavior.CustomField;
					// Lookup is by field name within the list for the field's kind. The result may
					// be a record that is already marked for delete.
					customData = LookupCustomData(workOrder, customField);

					if (hasValue)
					{
						// A new record is created only when there is something to store. It is
						// added to the matching list and marked IsLocalOnly, so
						// RestoreValuesFromServer can drop it again.
						if (customData == null)
						{
							switch (customField) {
								case WorkOrderCustomFieldActivity customDataFormField:
                                    customData = new CustomDataActivity { ActivityId = customDataFormField.ActivityId };
									workOrder.CustomDataActivities.Add((CustomDataActivity)customData);
									break;
								
								case WorkOrderCustomFieldGlobal customDataFormField:
                                    customData = new CustomDataGlobal();
									workOrder.CustomDataGlobals.Add((CustomDataGlobal)customData);
									break;
								
								case WorkOrderCustomFieldServicingDepartment customDataFormField:
                                    customData = new CustomDataServicingDepartment { ServicingDepartmentId = customDataFormField.ServicingDepartmentId };
									workOrder.CustomDataServicingDepartments.Add((CustomDataServicingDepartment)customData);
									break;

								default:
                                    break;
                            }

							// These fields are set after the switch because all three kinds share
							// them through CustomDataBase.
							customData.CustomFieldName = customField.Name;
							customData.CustomFieldType = customField.Type;
							customData.WorkOrder = workOrder;
							customData.WorkOrderId = workOrder.Id;
							customData.IsLocalOnly = true;

							workOrder.CustomDataSyncTracker.IsSavedToServer = false;
						}
						else if (customData.IsMarkedForDelete)
						{
							// A delete-marked record is revived, and the else-if skips the
							// equality check, so the new value is always written below.
							customData.IsMarkedForDelete = false;
						}
						else
						{
							// For an existing live record, an equal value means continue. That
							// skips the rest of this field, so an unchanged field sets no sync
							// flags.
							switch (customField.Type)
							{
								case CustomFieldBase.TypeEnum.AnyValueAllowed:
									{
										switch (customField.DataTypeClassification)
										{
											case CustomFieldBase.DataTypeClassificationEnum.ApproximateNumeric:
											case CustomFieldBase.DataTypeClassificationEnum.ExactNumeric:
												{
													// Numeric entry text is parsed with double.Parse in
													// the current culture, so text the parser rejects
													// throws here. The numeric behaviors attached to the
													// entry restrict what can be typed.
													if (customData.NumericValue == double.Parse((string)value))
													{
														continue;
													}
												}
												break;
											case CustomFieldBase.DataTypeClassificationEnum.CharacterString:
												{
													if (customData.StringValue == (string)value)
													{
														continue;
													}
												}
												break;
											case CustomFieldBase.DataTypeClassificationEnum.Date:
											case CustomFieldBase.DataTypeClassificationEnum.DateTime:
												{
													if (customData.DateTimeValue == (DateTime)value)
													{
														continue;
													}
												}
												break;
											case CustomFieldBase.DataTypeClassificationEnum.Time:
												{
													if (customData.TimeValue == (TimeSpan)value)
													{
														continue;
													}
												}
												break;
                                        }
									}
									break;
								case CustomFieldBase.TypeEnum.OnlyCustomCodesAllowed:
									{
										if (customData.CustomCodeId == (int)value)
										{
											continue;
										}
									}
									break;
								default:
									break;
							}
						}

						// Reached for a new record, a revived record, or a changed value. Each of
						// these marks both the record and the work order's custom data as unsynced
						// before the value is written.
						customData.IsSavedToServer = false;
						workOrder.CustomDataSyncTracker.IsSavedToServer = false;

						switch (customField.Type)
						{
							case CustomFieldBase.TypeEnum.AnyValueAllowed:
								{
									switch (customField.DataTypeClassification)
									{
										case CustomFieldBase.DataTypeClassificationEnum.ApproximateNumeric:
										case CustomFieldBase.DataTypeClassificationEnum.ExactNumeric:
											{
												// The value is parsed again here, and the double is
												// stored for both approximate and exact numerics.
												customData.NumericValue = double.Parse((string)value);
											}
											break;
										case CustomFieldBase.DataTypeClassificationEnum.CharacterString:
											{
												customData.StringValue = (string)value;
											}
											break;
										case CustomFieldBase.DataTypeClassificationEnum.Date:
										case CustomFieldBase.DataTypeClassificationEnum.DateTime:
											{
												customData.DateTimeValue = (DateTime)value;
											}
											break;
										case CustomFieldBase.DataTypeClassificationEnum.Time:
											{
												customData.TimeValue = (TimeSpan)value;
											}
											break;
                                    }
								}
								break;
							case CustomFieldBase.TypeEnum.OnlyCustomCodesAllowed:
								{
									customData.CustomCodeId = (int)value;
								}
								break;
							default:
								break;
						}
					}
					else if (customData != null)
					{
						// Reached only when the input is empty and a record exists. An empty input
						// with no record changes nothing.
						customData.IsSavedToServer = false;
						// A cleared field keeps its record but marks it for delete, so the removal
						// can be synced. PopulateCustomData treats records marked for delete as absent.
						customData.IsMarkedForDelete = true;

						// Mark the whole custom data group as not synced so that the data gets sent when the user saves the work order.
						workOrder.CustomDataSyncTracker.IsSavedToServer = false;
					}
				}
			}
		}

		/// <summary>
		/// Returns the work order's first record in the list for the field's kind whose
		/// CustomFieldName equals the field's Name. Returns null for a null field, an unknown kind,
		/// or no match.
		/// </summary>
		public static CustomDataBase LookupCustomData(WorkOrder workOrder, WorkOrderCustomFieldBase workOrderCustomField)
		{
			CustomDataBase customData = null;

			if (workOrderCustomField != null)
			{
				switch (workOrderCustomField) {
					case WorkOrderCustomFieldActivity customField:
						// Matching is by name only, so two fields of the same kind that share a
						// name resolve to the same record.
						customData = workOrder.CustomDataActivities.Where(wocda => wocda.CustomFieldName == workOrderCustomField.Name).FirstOrDefault();
						break;
					
					case WorkOrderCustomFieldGlobal customField:
						customData = workOrder.CustomDataGlobals.Where(wocdg => wocdg.CustomFieldName == workOrderCustomField.Name).FirstOrDefault();
						break;
					
					case WorkOrderCustomFieldServicingDepartment customField:
						customData = workOrder.CustomDataServicingDepartments.Where(wocdsd => wocdsd.CustomFieldName == workOrderCustomField.Name).FirstOrDefault();
						break;

					default:
						break;
				}
			}

			return customData;
		}

		/// <summary>
		/// Checks the stored records, not the form, for any required field without a value. It
		/// returns true at the first one found, checking activity fields, then global fields, then
		/// servicing-department fields.
		/// </summary>
		public static bool HasMissingRequiredCustomData(WorkOrder workOrder)
		{
			// The activity comes from the first task, so the work order must have at least one
			// task.
			var workOrderCustomFieldsOnTask = from wocfa in DataCache.WorkOrderCustomFieldActivitiesByPrimaryKey.Values
                                              where wocfa.ActivityId == workOrder.Tasks[0].ActivityId && wocfa.IsRequired
											  select wocfa;

			foreach (var workOrderCustomFieldOnTask in workOrderCustomFieldsOnTask)
			{
				CustomDataBase customData = LookupCustomData(workOrder, workOrderCustomFieldOnTask);
				// A missing record or one whose IsValueSet returns false for this field counts as
				// missing.
				if (customData == null || !customData.IsValueSet(workOrderCustomFieldOnTask)) {
					return true;
				}
			}

			var workOrderCustomFieldsOnGlobal = from wocfg in DataCache.WorkOrderCustomFieldGlobalsByPrimaryKey.Values
												where wocfg.IsRequired
											    select wocfg;

			foreach (var workOrderCustomFieldOnGlobal in workOrderCustomFieldsOnGlobal)
			{
				CustomDataBase customData = LookupCustomData(workOrder, workOrderCustomFieldOnGlobal);
				if (customData == null || !customData.IsValueSet(workOrderCustomFieldOnGlobal)) {
					return true;
				}
			}

			// Servicing-department fields are filtered by the work order's own
			// ServicingDepartmentId, while global fields apply to every work order.
			var workOrderCustomFieldsOnServicingDepartment = from wocfsd in DataCache.WorkOrderCustomFieldServicingDepartmentsByPrimaryKey.Values
                                                               where wocfsd.ServicingDepartmentId == workOrder.ServicingDepartmentId && wocfsd.IsRequired
                                                               select wocfsd;

			foreach (var workOrderCustomFieldOnServicingDepartment in workOrderCustomFieldsOnServicingDepartment)
			{
				CustomDataBase customData = LookupCustomData(workOrder, workOrderCustomFieldOnServicingDepartment);
				if (customData == null || !customData.IsValueSet(workOrderCustomFieldOnServicingDepartment)) {
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Undoes local edits in all three lists. Records created on the device, flagged
		/// IsLocalOnly, are removed, and the rest have their own RestoreValuesFromServer called.
		/// </summary>
		public static void RestoreValuesFromServer(WorkOrder workOrder)
		{
			// Records to remove are collected first and removed in a second loop, so no list
			// changes while it is being enumerated.
			var customDataGroupsToDelete = new List<CustomDataActivity>();
			foreach (var customDataGroup in workOrder.CustomDataActivities)
			{
				if (customDataGroup.IsLocalOnly)
				{
					customDataGroupsToDelete.Add(customDataGroup);
				}
				else
				{
					customDataGroup.RestoreValuesFromServer();
				}
			}
			foreach (var customDataGroup in customDataGroupsToDelete)
			{
				workOrder.CustomDataActivities.Remove(customDataGroup);
			}

			var customDataGroupsToDelete2 = new List<CustomDataGlobal>();
			foreach (var customDataGroup in workOrder.CustomDataGlobals)
			{
				if (customDataGroup.IsLocalOnly)
				{
					customDataGroupsToDelete2.Add(customDataGroup);
				}
				else
				{
                    customDataGroup.RestoreValuesFromServer();
				}
			}
			foreach (var customDataGroup in customDataGroupsToDelete2)
			{
				workOrder.CustomDataGlobals.Remove(customDataGroup);
			}

			var customDataGroupsToDelete3 = new List<CustomDataServicingDepartment>();
			foreach (var customDataGroup in workOrder.CustomDataServicingDepartments)
			{
				if (customDataGroup.IsLocalOnly)
				{
					customDataGroupsToDelete3.Add(customDataGroup);
				}
				else
				{
					customDataGroup.RestoreValuesFromServer();
				}
			}
			foreach (var customDataGroup in customDataGroupsToDelete3)
			{
				workOrder.CustomDataServicingDepartments.Remove(customDataGroup);
			}

		}

        /// <summary>
        /// Maps a code Id to its picker position, counting from 1 because of the blank row. For
        /// example, codes with Ids 7, 12 and 30 give 2 for Id 12 and -1 for Id 5 or when codes is
        /// null.
        /// </summary>
        private static int IndexOfCustomCode(IEnumerable<CustomCodeBase> customCodes, int customCodeId)
        {
            var index = 1;
            if (customCodes != null)
            {
                foreach (var customCode in customCodes)
                {
                    if (customCode.Id == customCodeId)
                    {
                        return index;
                    }
                    index++;
                }
            }
            return -1;
        }

        /// <summary>
        /// Prefixes the message with the class name before passing it to
        /// FieldSheetApp.WriteDiagnostic, so "no group" is written as "CustomDataUtilities: no
        /// group".
        /// </summary>
        private static void WriteDiagnosticMessage(string message)
        {
            FieldSheetApp.WriteDiagnostic(string.Format("{0}: {1}", nameof(CustomDataUtilities), message));
        }
	}
}
