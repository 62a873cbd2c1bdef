<%@ Page Language="C#" AutoEventWireup="false" Inherits="Portal.Admin.Knowledge.QueryKnowledgeApprove" %>
