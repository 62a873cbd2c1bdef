<%@ Page Language="C#" AutoEventWireup="false" Inherits="Portal.GetKnowledge" %>
