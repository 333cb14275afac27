// Stand-in for Infragistics' shared base library (outside code).
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Infragistics.Controls;

namespace Infragistics
{
	/// <summary>
	/// Attaches a <see cref="CommandSource"/> to an element: a click on it (a button's or menu item's Click, else the
	/// left mouse button going up) executes the command against the command target, and the element is enabled only
	/// while the command can execute. The target is the one set with <see cref="SetCommandTarget"/> (inherited by the
	/// element's descendants), else the nearest ancestor that supports the command, else a registered target that does.
	/// </summary>
	public static class Commanding
	{
		public static readonly DependencyProperty CommandProperty = DependencyProperty.RegisterAttached("Command",
			typeof(CommandSource), typeof(Commanding), new PropertyMetadata(null, OnCommandChanged));

		public static readonly DependencyProperty CommandTargetProperty = DependencyProperty.RegisterAttached("CommandTarget",
			typeof(ICommandTarget), typeof(Commanding), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

		public static CommandSource GetCommand(DependencyObject element)
		{
			return (CommandSource)element.GetValue(CommandProperty);
		}

		public static void SetCommand(DependencyObject element, CommandSource value)
		{
			element.SetValue(CommandProperty, value);
		}

		public static ICommandTarget GetCommandTarget(DependencyObject element)
		{
			return (ICommandTarget)element.GetValue(CommandTargetProperty);
		}

		public static void SetCommandTarget(DependencyObject element, ICommandTarget value)
		{
			element.SetValue(CommandTargetProperty, value);
		}

		private static void OnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			UIElement element = d as UIElement;
			if (element == null)
				return;

			RoutedEvent trigger = element is ButtonBase ? ButtonBase.ClickEvent
				: element is MenuItem ? MenuItem.ClickEvent
				: UIElement.MouseLeftButtonUpEvent;

			CommandSource oldSource = e.OldValue as CommandSource;
			if (oldSource != null)
				element.RemoveHandler(trigger, new RoutedEventHandler(OnTriggered));

			CommandSource source = e.NewValue as CommandSource;
			if (source == null)
				return;

			// keep one command per source, so that its CanExecuteChanged reaches the element
			if (source.ReadLocalValue(CommandSource.CommandProperty) == DependencyProperty.UnsetValue)
				source.Command = source.Command;

			element.AddHandler(trigger, new RoutedEventHandler(OnTriggered));

			CommandBase command = source.Command as CommandBase;
			if (command != null)
			{
				CommandSourceManager.RegisterCommand(command);
				command.CanExecuteChanged += (sender, args) => UpdateIsEnabled(element, source);
			}

			FrameworkElement fe = element as FrameworkElement;
			if (fe != null)
				fe.Loaded += (sender, args) => UpdateIsEnabled(element, source);
			UpdateIsEnabled(element, source);
		}

		private static void OnTriggered(object sender, RoutedEventArgs e)
		{
			DependencyObject element = sender as DependencyObject;
			CommandSource source = element != null ? GetCommand(element) : null;
			if (source == null)
				return;

			source.OriginalSource = element;
			source.Execute(ResolveTarget(element, source.Command));
		}

		private static void UpdateIsEnabled(UIElement element, CommandSource source)
		{
			ICommand command = source.Command;
			if (command == null)
				return;

			ICommandTarget target = ResolveTarget(element, command);
			object parameter = source.Parameter;
			if (parameter == null && target != null)
				parameter = target.GetParameter(source);

			CommandBase commandBase = command as CommandBase;
			CommandSource previous = commandBase != null ? commandBase.CommandSource : null;
			if (commandBase != null)
			{
				source.ParameterResolved = parameter;
				commandBase.CommandSource = source;
			}
			try
			{
				element.IsEnabled = command.CanExecute(parameter);
			}
			finally
			{
				if (commandBase != null)
					commandBase.CommandSource = previous;
			}
		}

		private static ICommandTarget ResolveTarget(DependencyObject element, ICommand command)
		{
			ICommandTarget target = GetCommandTarget(element);
			if (target != null)
				return target;

			for (DependencyObject d = element; d != null; d = GetParent(d))
			{
				target = d as ICommandTarget;
				if (target != null && target.SupportsCommand(command))
					return target;
			}

			foreach (ICommandTarget registered in CommandSourceManager.GetTargets(command))
				return registered;
			return null;
		}

		private static DependencyObject GetParent(DependencyObject d)
		{
			DependencyObject parent = d is Visual ? VisualTreeHelper.GetParent(d) : null;
			return parent ?? LogicalTreeHelper.GetParent(d);
		}
	}
}
