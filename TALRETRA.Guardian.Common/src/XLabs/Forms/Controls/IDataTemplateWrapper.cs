/*
 * Wraps a DataTemplate with a default flag and a read-only Type.
 */
using System;
using Xamarin.Forms;

namespace XLabs.Forms.Controls
{
    public interface IDataTemplateWrapper
    {
        bool IsDefault { get; set; }

        DataTemplate WrappedTemplate { get; set; }

        Type Type { get; }
    }
}
