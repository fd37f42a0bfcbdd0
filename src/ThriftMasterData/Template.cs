/*
 * Carries one record of eight required values and one optional AnimTag, and moves it to and from a
 * Thrift protocol. Read walks the incoming fields by numeric ID, keeps those with the expected
 * wire type, skips the rest, and throws unless all eight required fields arrived. Write emits the
 * fields in ID order, including AnimTag only when its setter was used and the value is non-null,
 * then a stop marker. The __isset struct is the state that links the AnimTag setter to Write.
 * ToString renders every property as text.
 */
using System;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace ThriftMasterData
{
  [Serializable]
  public class Template : TAbstractBase, TBase
  {
    private string _animTag;

    /// <summary>
    /// Only the AnimTag setter sets this flag and nothing in this class clears it, so assigning
    /// null still marks it set; Write therefore also checks for null.
    /// </summary>
    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool animTag;
    }

    public Template() {
    }

    /// <summary>
    /// AnimTag is not assigned here, so __isset.animTag stays false and Write leaves out field 3
    /// unless AnimTag is set later.
    /// </summary>
    public Template(int id, int layer, string eventValue, string animNode, int scene, string animType, string animEvent, int order) : this() {
      this.Id = id;
      this.Layer = layer;
      this.EventValue = eventValue;
      this.AnimNode = animNode;
      this.Scene = scene;
      this.AnimType = animType;
      this.AnimEvent = animEvent;
      this.Order = order;
    }

    public int Id { get;set; }

    public int Layer { get;set; }

    public string AnimTag {
      get {
        return _animTag;
      }
      // Setting the flag here is what lets Write include field 3, so an assignment to _animTag
      // that bypasses this setter would not be written.
      set {
        __isset.animTag = true;
        this._animTag = value;
      }
    }

    public string EventValue { get;set; }

    public string AnimNode { get;set; }

    public int Scene { get;set; }

    public string AnimType { get;set; }

    public string AnimEvent { get;set; }

    public int Order { get;set; }

    /// <summary>
    /// Expects iprot to be positioned at the start of a struct. Properties are assigned as fields
    /// arrive, so a throw at the end can leave this object partly overwritten.
    /// </summary>
    public void Read (TProtocol iprot) {
      // These local flags track the required fields for this call only and are separate from
      // __isset. AnimTag gets no local flag because it is optional.
      bool isset_id = false;
      bool isset_layer = false;
      bool isset_eventValue = false;
      bool isset_animNode = false;
      bool isset_scene = false;
      bool isset_animType = false;
      bool isset_animEvent = false;
      bool isset_order = false;
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        field = iprot.ReadFieldBegin();
        // The Stop marker written by Write ends the loop. Reaching it is the only way out apart
        // from an exception.
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            // A wrong wire type is skipped rather than rejected, so the flag stays false. For
            // example, field 1 arriving as a String is skipped, isset_id remains false, and the
            // check after the loop throws INVALID_DATA.
            if (field.Type == TType.I32) {
              Id = iprot.ReadI32();
              isset_id = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              Layer = iprot.ReadI32();
              isset_layer = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.String) {
              // Assigning through the property sets __isset.animTag, so a tag read here is written
              // again by Write.
              AnimTag = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.String) {
              EventValue = iprot.ReadString();
              isset_eventValue = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.String) {
              AnimNode = iprot.ReadString();
              isset_animNode = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.I32) {
              Scene = iprot.ReadI32();
              isset_scene = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.String) {
              AnimType = iprot.ReadString();
              isset_animType = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.String) {
              AnimEvent = iprot.ReadString();
              isset_animEvent = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.I32) {
              Order = iprot.ReadI32();
              isset_order = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown IDs are consumed and ignored, so a field 10 from a wider schema does not break
          // reading.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      // The required checks run only after the whole struct is consumed. A field that appears
      // twice passes, and the later value overwrites the earlier one.
      if (!isset_id)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_layer)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_eventValue)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_animNode)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_scene)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_animType)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_animEvent)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_order)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("Template");
      oprot.WriteStructBegin(struc);
      // A single TField is reused, so Name, Type and ID are all reassigned before each
      // WriteFieldBegin.
      TField field = new TField();
      field.Name = "id";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Id);
      oprot.WriteFieldEnd();
      field.Name = "layer";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Layer);
      oprot.WriteFieldEnd();
      // Both conditions must hold, so a tag assigned as null and a tag that was never assigned are
      // both omitted.
      if (AnimTag != null && __isset.animTag) {
        field.Name = "animTag";
        field.Type = TType.String;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(AnimTag);
        oprot.WriteFieldEnd();
      }
      field.Name = "eventValue";
      field.Type = TType.String;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(EventValue);
      oprot.WriteFieldEnd();
      field.Name = "animNode";
      field.Type = TType.String;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(AnimNode);
      oprot.WriteFieldEnd();
      field.Name = "scene";
      field.Type = TType.I32;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Scene);
      oprot.WriteFieldEnd();
      field.Name = "animType";
      field.Type = TType.String;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(AnimType);
      oprot.WriteFieldEnd();
      field.Name = "animEvent";
      field.Type = TType.String;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(AnimEvent);
      oprot.WriteFieldEnd();
      field.Name = "order";
      field.Type = TType.I32;
      field.ID = 9;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Order);
      oprot.WriteFieldEnd();
      // This stop marker is what terminates the loop in Read.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// A null string property appends nothing, so an unset AnimTag shows as "AnimTag: ," in the
    /// output.
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("Template(");
      __sb.Append("Id: ");
      __sb.Append(Id);
      __sb.Append(",Layer: ");
      __sb.Append(Layer);
      __sb.Append(",AnimTag: ");
      __sb.Append(AnimTag);
      __sb.Append(",EventValue: ");
      __sb.Append(EventValue);
      __sb.Append(",AnimNode: ");
      __sb.Append(AnimNode);
      __sb.Append(",Scene: ");
      __sb.Append(Scene);
      __sb.Append(",AnimType: ");
      __sb.Append(AnimType);
      __sb.Append(",AnimEvent: ");
      __sb.Append(AnimEvent);
      __sb.Append(",Order: ");
      __sb.Append(Order);
      __sb.Append(")");
      return __sb.ToString();
    }

  }
}
