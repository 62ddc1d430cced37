/*
 * Category model for Xamarin.Forms bindings, carrying id, type, name, a badge count and a record
 * total whose setters raise change notifications via SetProperty.
 */
using System;
using DataLayer.Models;
using Xamarin.Forms;

namespace RenteRo
{
    public class ActivityCategory : LocalizedObservableObject
    {
        public int Id { get; set; }
        public ActivityType Type { get; set; }
        public string Name { get; set; }
        private int _new_cnt;
        private int _rec_cnt;
        public int Badge { get => _new_cnt; set => SetProperty(ref _new_cnt, value); }
        public int TotalRecords { get => _rec_cnt;
            set
            {
                bool hadRecords = HasRecords;
                SetProperty(ref _rec_cnt, value);
                // HasRecords is derived, so it is raised only when the total crosses zero, e.g. 0
                // to 3.
                if (hadRecords != HasRecords) OnPropertyChanged(nameof(HasRecords));
            }
        }

        public bool HasRecords => TotalRecords > 0;


        public Color BackgroundColor { get; set; } = Color.Transparent;


        public static Color ColorFromUINT(uint color)
        {
            // ORs in full alpha: 0x336699 becomes opaque 0xFF336699.
            return Color.FromUint(color | 0xFF000000);
        }

        public ActivityCategory() : base(false)
        {

        }
    }
}
