using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Shop panel: its cards show the products of the list in order; cards past the end of the list are
/// left empty.
/// </summary>
public class IAPShopPanelBase : MonoBehaviour
{
    [SerializeField] private IAPProductCategoryList m_products = null;
    [SerializeField] private IAPProductCard[] m_cards = new IAPProductCard[0];

    public void UpdateScreen()
    {
        List<IAPProductUIData> products = m_products.Categories.SelectMany( category => category.Products ).ToList();
        for( int i = 0; i < m_cards.Length; i++ )
        {
            m_cards[i].Configure( i < products.Count ? products[i] : null );
        }
    }

    public void OpenPanel()
    {
        gameObject.SetActive( true );
    }
}
