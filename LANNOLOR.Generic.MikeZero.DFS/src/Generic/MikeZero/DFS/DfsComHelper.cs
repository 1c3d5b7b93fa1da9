/*
 * Exposes the item info, custom blocks and associated static item numbers of DFS files to COM
 * callers as a non-generic IList or an int array. Each method first tries a cast to the concrete
 * List type and returns that same list object when it works, so the caller then shares it with the
 * file. Otherwise the items are copied into a new List.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    [ComVisible(true)]
    [Guid("038A8990-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [ClassInterface(ClassInterfaceType.None)]
    public class DfsComHelper : IDfsComHelper
    {
        public IList GetItemInfoDfs(IDfsFile dfsfile)
        {
            // The cast succeeds only if ItemInfo is really a List of IDfsDynamicItemInfo. Any
            // other collection is copied.
            var dynamicItemInfos = dfsfile.ItemInfo as List<IDfsDynamicItemInfo>;
            if (dynamicItemInfos != null)
            {
                return dynamicItemInfos;
            }

            return new List<IDfsDynamicItemInfo>(dfsfile.ItemInfo);
        }


        public IList GetItemInfoDfs123(dfs123.IDfs123File dfsfile)
        {
            // The list is returned as is only when it is a List of IDfsDynamicItemInfo. Any other
            // collection is copied into a new List of IDfsSimpleDynamicItemInfo.
            var dynamicItemInfos = dfsfile.ItemInfo as List<IDfsDynamicItemInfo>;
            if (dynamicItemInfos != null)
            {
                return dynamicItemInfos;
            }

            return new List<IDfsSimpleDynamicItemInfo>(dfsfile.ItemInfo);
        }


        public IList GetItemInfoDfsu(dfsu.IDfsuFile dfsfile)
        {
            var dynamicItemInfos = dfsfile.ItemInfo as List<IDfsDynamicItemInfo>;
            if (dynamicItemInfos != null)
            {
                return dynamicItemInfos;
            }

            return new List<IDfsSimpleDynamicItemInfo>(dfsfile.ItemInfo);
        }

        public IList GetCustomBlocks(IDfsFileInfo fileInfo)
        {
            var customBlockList = fileInfo.CustomBlocks as List<IDfsCustomBlock>;
            if (customBlockList != null)
            {
                return customBlockList;
            }
            return new List<IDfsCustomBlock>(fileInfo.CustomBlocks);
        }

        public int[] GetAssociatedStaticNumbers(IDfsDynamicItemInfo itemInfo)
        {
            // Both paths return a new int array, so changes to the result never reach the item's
            // list.
            var staticNumbers = itemInfo.AssociatedStaticItemNumbers as List<int>;
            if (staticNumbers != null)
            {
                return staticNumbers.ToArray();
            }
            return new List<int>(itemInfo.AssociatedStaticItemNumbers).ToArray();
        }

    }
}
