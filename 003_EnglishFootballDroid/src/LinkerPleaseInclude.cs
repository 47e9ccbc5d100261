/*
 * Keeps Android widget, MvvmCross and System.ComponentModel members from being stripped by the
 * Xamarin linker. Data binding can reach these members only through reflection, so each Include
 * overload names them directly. It subscribes to a type's event or reads and writes its
 * properties, or calls its constructors or Dispose. The Preserve attribute then keeps these method
 * bodies, and with them every member they reference.
 */
using Android.App;
using Android.Graphics;
using Android.Widget;
using MvvmCross.IoC;
using MvvmCross.Plugin.Color.Platforms.Android;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Input;

namespace EnglishFootball.Droid
{
	/// <summary>
	/// AllMembers = true keeps the constructor and every Include overload, so the member references
	/// inside their bodies are linked in too.
	/// </summary>
	[Android.Runtime.Preserve(AllMembers = true)]
	public class LinkerPleaseInclude
	{
		public LinkerPleaseInclude()
		{
		}

		public void Include()
		{
			new ReferenceConverter(typeof(void));
		}

		public void Include(Button button)
		{
			button.Click += (s, e) =>
			{
				button.Text = button.Text + "";
			};
		}

		public void Include(CheckBox checkBox)
		{
			checkBox.CheckedChange += (sender, args) =>
			{
				checkBox.Checked = !checkBox.Checked;
			};
		}

		public void Include(Switch @switch)
		{
			@switch.CheckedChange += (sender, args) =>
			{
				@switch.Checked = !@switch.Checked;
			};
		}

		public void Include(Android.Views.View view)
		{
			view.Click += (s, e) =>
			{
				view.ContentDescription = view.ContentDescription + "";
			};
		}

		public void Include(TextView text)
		{
			text.TextChanged += (sender, args) =>
			{
				text.Text = text.Text + "";
			};
			text.Hint = text.Hint + "";
		}

		public void Include(CheckedTextView text)
		{
			text.TextChanged += (sender, args) =>
			{
				text.Text = text.Text + "";
			};
			text.Hint = text.Hint + "";
		}

		public void Include(CompoundButton cb)
		{
			cb.CheckedChange += (sender, args) =>
			{
				cb.Checked = !cb.Checked;
			};
		}

		public void Include(SeekBar sb)
		{
			sb.ProgressChanged += (sender, args) =>
			{
				// Adding one reads and assigns Progress, so both the getter and the setter are
				// referenced.
				sb.Progress = sb.Progress + 1;
			};
		}

		public void Include(Activity act)
		{
			act.Title = act.Title + "";
		}

		public void Include(INotifyCollectionChanged changed)
		{
			changed.CollectionChanged += (s, e) =>
			{
				// The interpolated string reads each property of the event args, so all five
				// getters are kept.
				var test = $"{e.Action}{e.NewItems}{e.NewStartingIndex}{e.OldItems}{e.OldStartingIndex}";
			};
		}

		public void Include(ICommand command)
		{
			command.CanExecuteChanged += (s, e) =>
			{
				// Names both CanExecute and Execute next to CanExecuteChanged, so the whole
				// command surface used by bindings survives.
				if (command.CanExecute(null))
					command.Execute(null);
			};
		}

		public void Include(MvxPropertyInjector injector)
		{
			// Assigning a new instance references the parameterless constructor.
			injector = new MvxPropertyInjector();
		}

		public void Include(INotifyPropertyChanged changed)
		{
			changed.PropertyChanged += (sender, e) =>
			{
				var test = e.PropertyName;
			};
		}

		public void Include(MvvmCross.Binding.BindingContext.MvxTaskBasedBindingContext context)
		{
			// Covers both Dispose and the parameterless constructor of the task-based binding
			// context.
			context.Dispose();
			var context2 = new MvvmCross.Binding.BindingContext.MvxTaskBasedBindingContext();
			context2.Dispose();
		}
	}
}
