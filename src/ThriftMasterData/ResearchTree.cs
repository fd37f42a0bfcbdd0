using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace ThriftMasterData
{
  #if !SILVERLIGHT
  [Serializable]
  #endif
  public class ResearchTree : TAbstractBase, TBase {
    #if !SILVERLIGHT
    [Serializable]
    #endif
    public struct Isset {
      public bool bgImageId;
      public bool displayOrder;
    }

    private string _bgImageId;
    private int _displayOrder;

    public ResearchTree() {
    }

    public ResearchTree(int id, int unlockCondition, string treeBgImageId, int unlockType, string name) : this() {
      this.Id = id;
      this.UnlockCondition = unlockCondition;
      this.TreeBgImageId = treeBgImageId;
      this.UnlockType = unlockType;
      this.Name = name;
    }

    public int Id { get; set; }

    public int UnlockCondition { get; set; }

    public string TreeBgImageId { get; set; }

    public int UnlockType { get; set; }

    public string Name { get; set; }

    public string BgImageId {
      get {
        return _bgImageId;
      }
      set {
        __isset.bgImageId = true;
        this._bgImageId = value;
      }
    }

    public int DisplayOrder {
      get {
        return _displayOrder;
      }
      set {
        __isset.displayOrder = true;
        this._displayOrder = value;
      }
    }

    public bool IsUnlocked
    {
        get
        {
            Gamer gamer = BridaFen.Common.SuperNovaModelManager.Instance.Get<Gamer>();
            GamerPvp pvp = gamer.Pvp;
 
            if (this.UnlockType == 1)
            {
                return gamer.HighestStage >= this.UnlockCondition;
            }
            else
            {
                if (pvp == null)
                {
                    return false;
                }
 
                return pvp.HighestLeague >= this.UnlockCondition;
            }
        }
    }
 
    public static int GetResearchInProgress(int tree)
    {
        
        List<int> ids = new List<int>();
        MasterData shopMasterData = BridaFen.Common.SuperNovaModelManager.Instance.Get<MasterData>();
        foreach(Research r in shopMasterData.Research.Values)
        {
            if(r.Tree == tree)
            {
                ids.Add(r.Id);
            }
        }
        ids.Sort();
 
        Gamer gamer = BridaFen.Common.SuperNovaModelManager.Instance.Get<Gamer>();
        Dictionary<string, Gamer.GamerResearch> progressingItems = gamer.Research.ProgressingItems;
 
        foreach (KeyValuePair<string,Gamer.GamerResearch> item in progressingItems)
        {
            if(item.Value.CompleteTime == DateTime.MaxValue)
            {
                continue;
            }
            
            int researchItemId = int.Parse(item.Key);
            int researchIndex = ids.BinarySearch(researchItemId);
 
            if(researchIndex >=0)
            {
                return researchItemId;
            }
        }
        return 0;
    }
 
    public static int GetMaxProgressionInTree(int tree)
    {
        List<int> ids = new List<int>();
        MasterData shopMasterData = BridaFen.Common.SuperNovaModelManager.Instance.Get<MasterData>();
        foreach(Research r in shopMasterData.Research.Values)
        {
            if(r.Tree == tree)
            {
                ids.Add(r.Id);
            }
        }
        ids.Sort();
        float maxProgression = 0.0f;
        int idWithMaxProg = 0;
 
        Gamer gamer = BridaFen.Common.SuperNovaModelManager.Instance.Get<Gamer>();
        Dictionary<string, Gamer.GamerResearch> progressingItems =
            gamer.Research.ProgressingItems;

        foreach (Gamer.GamerResearch progressingItem in progressingItems.Values)
        {
            if(progressingItem.CompleteTime != DateTime.MaxValue)
            {
                continue;
            }
            if(progressingItem.SavedProgression <= maxProgression)
            {
                continue;
            }
            if(ids.BinarySearch(progressingItem.Id) < 0)
            {
                continue; 
            }
            
            maxProgression = progressingItem.SavedProgression;
            idWithMaxProg = progressingItem.Id;
        }
        return idWithMaxProg;
    }
 
    public static List<Research> GetTreeItems(int tree)
    {
        List<Research> items = new List<Research>();
        
        MasterData shopMasterData = BridaFen.Common.SuperNovaModelManager.Instance.Get<MasterData>();
        foreach(Research r in shopMasterData.Research.Values)
        {
            if(r.Tree == tree)
            {
                items.Add(r);
            }
        }
        
        items.Sort((a, b) =>
                   {
                       if(a.Row != b.Row)
                       {
                           return a.Row.CompareTo(b.Row);
                       }
                       return a.Col.CompareTo(b.Col);
                   });
        return items;
    }
 
    public static ResearchTree GetTreeUnlockedByPvp(int leagueId)
    {
        MasterData shopMasterData = BridaFen.Common.SuperNovaModelManager.Instance.Get<MasterData>();
        foreach(ResearchTree tree in shopMasterData.ResearchTree.Values)
        {
            if(tree.UnlockCondition == leagueId && tree.UnlockType == 2)
            {
                return tree;
            }
        }
        return null;
    }
 
    public static List<ResearchTree> GetResearchTrees(bool completed)
    {
        List<ResearchTree> researchTrees = new List<ResearchTree>();
        
        MasterData shopMasterData = BridaFen.Common.SuperNovaModelManager.Instance.Get<MasterData>();
        foreach(ResearchTree tree in shopMasterData.ResearchTree.Values)
        {
            if(IsTreeCompleted(tree) == completed)
            {
                researchTrees.Add(tree);
            }
        }
        
        researchTrees.Sort(
                           (tree1, tree2) =>
                           {
                               int unlockComparison = tree2.IsUnlocked.CompareTo(tree1.IsUnlocked);
                               if(unlockComparison != 0)
                               {
                                   return unlockComparison;
                               }
                               return tree1.DisplayOrder.CompareTo(tree2.DisplayOrder);
                           });
        return researchTrees;
    }
 
    public static bool IsTreeCompleted(ResearchTree tree)
    {
        List<Research> researches = GetTreeItems(tree.Id);
        
        int completeCount = 0;
        
        Gamer gamer = BridaFen.Common.SuperNovaModelManager.Instance.Get<Gamer>();
        int[] completedResearches = gamer.Research.CompleteItems;
        Array.Sort(completedResearches);
        
        foreach(Research research in researches)
        {
            if(Array.BinarySearch(completedResearches,research.Id)>=0)
            {
                completeCount++;
            }
        }
        return completeCount == researches.Count;
    }

    public void Read (TProtocol iprot)
    {
      bool isset_id = false;
      bool isset_unlockCondition = false;
      bool isset_treeBgImageId = false;
      bool isset_unlockType = false;
      bool isset_name = false;
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.I32) {
              Id = iprot.ReadI32();
              isset_id = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              UnlockCondition = iprot.ReadI32();
              isset_unlockCondition = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.String) {
              TreeBgImageId = iprot.ReadString();
              isset_treeBgImageId = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              UnlockType = iprot.ReadI32();
              isset_unlockType = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.String) {
              Name = iprot.ReadString();
              isset_name = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.String) {
              BgImageId = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.I32) {
              DisplayOrder = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      if (!isset_id)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_unlockCondition)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_treeBgImageId)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_unlockType)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_name)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("ResearchTree");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "id";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Id);
      oprot.WriteFieldEnd();
      field.Name = "unlockCondition";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(UnlockCondition);
      oprot.WriteFieldEnd();
      field.Name = "treeBgImageId";
      field.Type = TType.String;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(TreeBgImageId);
      oprot.WriteFieldEnd();
      field.Name = "unlockType";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(UnlockType);
      oprot.WriteFieldEnd();
      field.Name = "name";
      field.Type = TType.String;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Name);
      oprot.WriteFieldEnd();
      if (BgImageId != null && __isset.bgImageId) {
        field.Name = "bgImageId";
        field.Type = TType.String;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(BgImageId);
        oprot.WriteFieldEnd();
      }
      if (__isset.displayOrder) {
        field.Name = "displayOrder";
        field.Type = TType.I32;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(DisplayOrder);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("ResearchTree(");
      __sb.Append("Id: ");
      __sb.Append(Id);
      __sb.Append(",UnlockCondition: ");
      __sb.Append(UnlockCondition);
      __sb.Append(",TreeBgImageId: ");
      __sb.Append(TreeBgImageId);
      __sb.Append(",UnlockType: ");
      __sb.Append(UnlockType);
      __sb.Append(",Name: ");
      __sb.Append(Name);
      __sb.Append(",BgImageId: ");
      __sb.Append(BgImageId);
      __sb.Append(",DisplayOrder: ");
      __sb.Append(DisplayOrder);
      __sb.Append(")");
      return __sb.ToString();
    }

    public Isset __isset;
  }
}
