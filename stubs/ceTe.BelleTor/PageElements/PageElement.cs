// Stand-in for ceTe.BelleTor.PageElements.PageElement and Group (the PDF library's base of everything
// placed on a page, and the list of them a page or template holds).
using System.Collections;
using System.Collections.Generic;

namespace ceTe.BelleTor.PageElements
{
	public abstract class PageElement
	{
		internal abstract void Draw(DrawContext ctx);
	}

	public class Group : IEnumerable<PageElement>
	{
		private readonly List<PageElement> m_list = new List<PageElement>();

		public void Add(PageElement element)
		{
			m_list.Add(element);
		}

		public int Count
		{
			get { return m_list.Count; }
		}

		public PageElement this[int index]
		{
			get { return m_list[index]; }
		}

		public IEnumerator<PageElement> GetEnumerator()
		{
			return m_list.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return m_list.GetEnumerator();
		}

		internal void DrawAll(DrawContext ctx)
		{
			foreach (PageElement element in m_list)
			{
				ctx.Cb.SaveState();
				element.Draw(ctx);
				ctx.Cb.RestoreState();
			}
		}
	}
}
