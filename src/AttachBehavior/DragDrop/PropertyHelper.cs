/*
 * Attaches a drop command to any UIElement. Setting the attached property hooks the element's Drop
 * event. Each drop then reads whatever command is stored on that element at that moment and
 * executes it with the dragged data object.
 */
using System.Windows;
using System.Windows.Input;

namespace TransferUI.AttachBehavior.DragDrop
{
    public static class PropertyHelper
    {
        public static void SetDropCommand(DependencyObject source, ICommand value)
        {
            source.SetValue(DropCommandProperty, value);
        }
        public static ICommand GetDropCommand(DependencyObject source)
        {
            return (ICommand)source.GetValue(DropCommandProperty);
        }
        static void OnDropCommandChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ICommand command;
            UIElement el;
            // A null value or a non-UIElement target skips this block, so an earlier handler stays
            // attached. After the property is cleared, OnDrop reads null and does nothing.
            if (((command = e.NewValue as ICommand) != null) &&
                ((el = d as UIElement) != null))
            {
                // One handler per element, which runs the command the property holds at the drop,
                // so setting the property again replaces the command instead of adding one.
                el.Drop -= OnDrop;
                el.Drop += OnDrop;
            }
        }
        static void OnDrop(object sender, DragEventArgs args)
        {
            ICommand command = GetDropCommand((DependencyObject)sender);
            if (command != null)
                command.Execute(args.Data);
        }
        public static readonly DependencyProperty DropCommandProperty = DependencyProperty.RegisterAttached("DropCommand", typeof(ICommand), typeof(PropertyHelper), new PropertyMetadata(null, OnDropCommandChange));
    }
}
