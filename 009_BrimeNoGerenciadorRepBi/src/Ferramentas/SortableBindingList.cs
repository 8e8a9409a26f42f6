/*
 * Lets a grid bound to this list sort by a column. ApplySortCore orders the items by that column's
 * property value through CompararValores and writes them back in place. It then stores the
 * property and direction that the BindingList sort properties report, and raises one Reset.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace BrimeNo.GerenciadorRep.Ferramentas
{
    /// <summary>
    /// BindingList usada como DataSource das grades: ordena pela propriedade da coluna, nos dois
    /// sentidos. A ordenação é estável (itens iguais mantêm a ordem em que estavam), um valor nulo
    /// vem antes de qualquer outro, e valores que não são IComparable são comparados pelo texto.
    /// </summary>
    public class SortableBindingList<T> : BindingList<T>
    {
        private bool _ordenada;
        private ListSortDirection _direcao;
        private PropertyDescriptor _propriedade;

        protected override bool SupportsSortingCore
        {
            get { return true; }
        }

        protected override bool IsSortedCore
        {
            get { return _ordenada; }
        }

        protected override ListSortDirection SortDirectionCore
        {
            get { return _direcao; }
        }

        protected override PropertyDescriptor SortPropertyCore
        {
            get { return _propriedade; }
        }

        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            IComparer<object> comparador = Comparer<object>.Create(CompararValores);
            // OrderBy and OrderByDescending are stable, so equal values keep their relative order.
            // Sorting into a new list first means Items is not overwritten while it is still being
            // read.
            List<T> ordenados = direction == ListSortDirection.Ascending
                ? Items.OrderBy(item => prop.GetValue(item), comparador).ToList()
                : Items.OrderByDescending(item => prop.GetValue(item), comparador).ToList();

            // Events are muted so that each assignment below does not raise its own ItemChanged.
            // The saved setting is put back afterwards, and the single Reset makes bound grids
            // redraw once.
            bool notificar = RaiseListChangedEvents;
            RaiseListChangedEvents = false;
            for (int i = 0; i < ordenados.Count; i++)
            {
                Items[i] = ordenados[i];
            }
            RaiseListChangedEvents = notificar;

            _propriedade = prop;
            _direcao = direction;
            _ordenada = true;
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        /// <summary>
        /// This clears only the sort state; the items stay in their sorted order.
        /// </summary>
        protected override void RemoveSortCore()
        {
            _ordenada = false;
            _propriedade = null;
        }

        private static int CompararValores(object x, object y)
        {
            if (x == null || y == null)
            {
                // A null counts as 0 and any other value as 1. Null against "a" gives 0 - 1 = -1,
                // and two nulls give 0.
                return (x == null ? 0 : 1) - (y == null ? 0 : 1);
            }
            IComparable comparavel = x as IComparable;
            if (comparavel != null && x.GetType() == y.GetType())
            {
                return comparavel.CompareTo(y);
            }
            // Values of different types, such as an int and a string, are compared by their
            // ToString text in the current culture.
            return string.Compare(x.ToString(), y.ToString(), StringComparison.CurrentCulture);
        }
    }
}
